using System;
using Garmero.Core.Extensions;
using Garmero.Core.Managers;

namespace Garmero.Core;

public static class GalvoTroUtils
{
    private const string APP_ID = "YOUR_GALVOTRO_APP_ID";

    /// <summary>
    /// The order matters: the app id is set before the session id is looked up or created, and
    /// sending comes last.
    /// </summary>
    public static void SendSessionId()
    {
        SetApp();
        CreateSessionIdIfNecessary();
        Send();
    }

    /// <summary>
    /// Returns null when reading the session id throws, which makes CreateSessionIdIfNecessary
    /// generate a new one.
    /// </summary>
    public static string GetSessionId()
    {
        try
        {
            App.Println("GalvoTroSessionID: " + ServiceLocator.GalvoTroUtils.SessionId);
            return ServiceLocator.GalvoTroUtils.SessionId;
        }
        catch (Exception exception)
        {
            MobileAlertManager.Alert(exception, $"{nameof(GalvoTroUtils)}.GetProfileSessionId");
            return null;
        }
    }

    private static void SetApp()
    {
        try
        {
            ServiceLocator.GalvoTroUtils.SetApp(APP_ID);
        }
        catch (Exception exception)
        {
            MobileAlertManager.Alert(exception, $"{nameof(GalvoTroUtils)}.{nameof(SetApp)}");
        }
    }

    private static void CreateSessionIdIfNecessary()
    {
        if (ObjectUtils.IsNotNull(GetSessionId()))
        {
            return;
        }

        GenerateSessionId();
    }

    private static void GenerateSessionId()
    {
        try
        {
            ServiceLocator.GalvoTroUtils.GenerateSessionId();
        }
        catch (Exception exception)
        {
            MobileAlertManager.Alert(exception, $"{nameof(GalvoTroUtils)}.{nameof(GenerateSessionId)}");
        }
    }

    private static void Send()
    {
        try
        {
            // Debug builds set up the session but never send it.
            if (App.DebugMode) return;
            ServiceLocator.GalvoTroUtils.Send();
        }
        catch (Exception exception)
        {
            MobileAlertManager.Alert(exception, $"{nameof(GalvoTroUtils)}.{nameof(Send)}");
        }
    }
}
