/*
 * Registers the app with the session service behind ServiceLocator.ClearSaleUtils, ensures a
 * session ID exists, and then sends it. SendSessionId calls these steps in a fixed order. Every
 * step catches its own exception and reports it through MobileAlertManager, so a failure in one
 * step does not stop the steps after it.
 */
using System;
using Garmero.Core.Extensions;
using Garmero.Core.Managers;

namespace Garmero.Core;

public static class ClearSaleUtils
{
    private const string APP_ID = "YOUR_GALVOTRO_APP_ID";

    /// <summary>
    /// SetApp must run before a session ID is checked or generated. Send comes last so it goes out
    /// with the existing or newly generated ID.
    /// </summary>
    public static void SendSessionId()
    {
        SetApp();
        CreateSessionIdIfNecessary();
        Send();
    }

    /// <summary>
    /// Returns null on any exception. CreateSessionIdIfNecessary treats that null like a missing ID
    /// and generates a new one.
    /// </summary>
    public static string GetSessionId()
    {
        try
        {
            App.Println("ClearSaleSessionID: " + ServiceLocator.ClearSaleUtils.SessionId);
            return ServiceLocator.ClearSaleUtils.SessionId;
        }
        catch (Exception exception)
        {
            MobileAlertManager.Alert(exception, $"{nameof(ClearSaleUtils)}.GetProfileSessionId");
            return null;
        }
    }

    private static void SetApp()
    {
        try
        {
            ServiceLocator.ClearSaleUtils.SetApp(APP_ID);
        }
        catch (Exception exception)
        {
            MobileAlertManager.Alert(exception, $"{nameof(ClearSaleUtils)}.{nameof(SetApp)}");
        }
    }

    /// <summary>
    /// Keeps an existing session ID, so repeated SendSessionId calls reuse the same session.
    /// </summary>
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
            ServiceLocator.ClearSaleUtils.GenerateSessionId();
        }
        catch (Exception exception)
        {
            MobileAlertManager.Alert(exception, $"{nameof(ClearSaleUtils)}.{nameof(GenerateSessionId)}");
        }
    }

    private static void Send()
    {
        try
        {
            // In debug mode nothing is sent, although the app is still set and the ID is still
            // created.
            if (App.DebugMode) return;
            ServiceLocator.ClearSaleUtils.Send();
        }
        catch (Exception exception)
        {
            MobileAlertManager.Alert(exception, $"{nameof(ClearSaleUtils)}.{nameof(Send)}");
        }
    }
}
