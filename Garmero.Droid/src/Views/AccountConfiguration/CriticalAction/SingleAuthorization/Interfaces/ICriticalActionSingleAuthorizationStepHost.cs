/*
 * Host shared by authorization steps: it holds the critical action and settable authorized and
 * cancelled callbacks, and steps call OnProceedRequested to ask the host to proceed.
 */
using System;
using Garmero.Core.Models.CriticalAction.Authorization;

namespace Garmero.Droid.Views.AccountConfiguration.CriticalAction.SingleAuthorization.Interfaces
{
    public interface ICriticalActionSingleAuthorizationStepHost
    {
        CriticalActionModel CriticalAction { get; set; }
        Action OnRequestAuthorized { get; set; }
        Action OnRequestCancelled { get; set; }
        void OnProceedRequested();
    }
}
