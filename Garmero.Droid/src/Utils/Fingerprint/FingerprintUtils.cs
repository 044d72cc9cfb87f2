/*
 * Answers device-capability questions for authentication: whether the biometric prompt or the
 * fingerprint APIs can be used, whether a lock-screen credential exists, and whether the app
 * should ask the user to authenticate again after a pause. The fingerprint checks go through
 * FingerprintManagerCompat on the app context.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.Hardware.Fingerprint;
using Garmero.Core;
using Garmero.Core.Services;
using Garmero.Droid.Views.Authentication.Reauthentication.Activities;
using Java.Interop;

namespace Garmero.Droid.Utils.Fingerprint 
{
    public static class FingerprintUtils
    {

        /// <summary>
        /// Requires API 28 or later, plus fingerprint hardware with at least one enrolled
        /// fingerprint.
        /// </summary>
        public static bool CanUseBiometricPrompt()
        {
            return AndroidVersionUtils.IsAtLeast(BuildVersionCodes.P) && CanUseFingerprint();
        }
        
        /// <summary>
        /// A null answer from either check counts as unusable, so it returns false rather than
        /// throwing.
        /// </summary>
        public static bool CanUseFingerprint() 
        {
            var isFingerprintHardwareSupported = IsFingerprintHardwareSupported();

            if (isFingerprintHardwareSupported is null)
            {
                return false;
            }
            
            var isConfigured = IsFingerprintConfigured();

            if (isConfigured is null)
            {
                return false;
            }

            return isFingerprintHardwareSupported.Value && isConfigured.Value;
        }
        
        public static bool? IsFingerprintHardwareSupported()
        {
            FingerprintManagerCompat fingerprintManager = FingerprintManagerCompat.From(GarmeroAndroid.Context);

            return fingerprintManager.IsHardwareDetected;
        }

        /// <summary>
        /// Returns false, not null, when there is no hardware, so enrollment is only queried on
        /// capable devices.
        /// </summary>
        public static bool? IsFingerprintConfigured()
        {
            var fingerprintHardwareSupported = IsFingerprintHardwareSupported();
            
            if (fingerprintHardwareSupported is null || !fingerprintHardwareSupported.Value)
            {
                 return false;       
            }

            FingerprintManagerCompat fingerprintManager = FingerprintManagerCompat.From(GarmeroAndroid.Context);
            
            return fingerprintManager.HasEnrolledFingerprints;
        }
        
        /// <summary>
        /// On API 23 and later this uses IsDeviceSecure; older versions fall back to
        /// IsKeyguardSecure.
        /// </summary>
        public static bool HasCredentials() 
        {
            KeyguardManager keyguardManager = (KeyguardManager) GarmeroAndroid.Context.GetSystemService(Context.KeyguardService);

            if (AndroidVersionUtils.IsAtLeast(BuildVersionCodes.M))
            {
                return keyguardManager.IsDeviceSecure;
            }

            return keyguardManager.IsKeyguardSecure;
        }
        
        /// <summary>
        /// Returns true only when the account service asks for it and the current activity is not
        /// an authentication or result screen. No authentication screen may be open, and the last
        /// pause must be at least 10 minutes ago. A pause at 10:00 followed by a resume at 10:09
        /// gives 9 minutes and false; a resume at 10:10 gives true. A null pause time means no
        /// pause was recorded and returns false.
        /// </summary>
        public static bool ShouldRequestReauthentication(BaseCompatActivity? activity, DateTime? lastPauseDateTime)
        {
            if (!AccountSecurityService.ShouldRequestReauthentication())
            {
                return false;
            }

            if (activity is AuthenticationActivity || activity is ResultActivity)
            {
                return false;
            }

            if (BaseCompatActivity.OpenedActivities.Any(compatActivity => compatActivity is AuthenticationActivity))
            {
                return false;
            }

            if (lastPauseDateTime is null)
            {
                return false;
            }

            if ((DateTime.Now - lastPauseDateTime.Value).TotalMinutes < 10)
            {
                return false;
            }

            return true;
        }
        
    }
}
