/*
 * Exposes four customer settings as static properties backed by
 * AppSharedSettings.AppCustomerConfig. Getters read straight from the current config object.
 * Setters go through SetConfig, which sets the chosen property on that object and then assigns the
 * object back to AppSharedSettings.
 */
using System;
using System.Linq.Expressions;
using Garmero.Core.Models.CriticalAction.Authorization.Device.Models;

namespace Garmero.Core {
    public class SharedAppCustomerConfig {
        /// <summary>
        /// Expression-bodied, so every get or set fetches AppSharedSettings.AppCustomerConfig again
        /// instead of holding a cached copy.
        /// </summary>
        private static AppCustomerConfigModel AppCustomerConfig => AppSharedSettings.AppCustomerConfig;

        public static AuthorizationDeviceModel TokenAppAuthorizationDevice {
            get => AppCustomerConfig.TokenAppAuthorizationDevice;
            set => SetConfig(() => AppCustomerConfig.TokenAppAuthorizationDevice, value);
        }

        public static string TokenAppSecretKey {
            get => AppCustomerConfig.TokenAppSecretKey;
            set => SetConfig(() => AppCustomerConfig.TokenAppSecretKey, value);
        }

        public static bool TokenAppIntroductionViewed {
            get => AppCustomerConfig.TokenAppIntroductionViewed;
            set => SetConfig(() => AppCustomerConfig.TokenAppIntroductionViewed, value);
        }

        public static AuthorizationDeviceModel TokenAppAuthorizationDeviceInAnalysis {
            get => AppCustomerConfig.TokenAppAuthorizationDeviceInAnalysis;
            set => SetConfig(() => AppCustomerConfig.TokenAppAuthorizationDeviceInAnalysis, value);
        }

        /// <summary>
        /// The lambda arrives as an expression tree, so it names the target property for
        /// ReflectionUtils rather than being run to read a value.
        /// </summary>
        private static void SetConfig<T>(Expression<Func<T>> property, T value) {
            var dto = AppCustomerConfig;
            ReflectionUtils.SetValue(dto, property, value);
            // Assigning the same object back passes the change through AppSharedSettings itself,
            // not only through the fetched reference.
            AppSharedSettings.AppCustomerConfig = dto;
        }
    }
}
