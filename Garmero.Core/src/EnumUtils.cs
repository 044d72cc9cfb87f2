using Garmero.Core.Models.CriticalAction.Authorization.Device.Enums;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Core
{
    public static class EnumUtils
    {
        #region Public Methods

        /// <summary>
        /// Obter a enum a partir do valor passado
        /// </summary>
        /// <typeparam name="T">Tipo da enum</typeparam>
        /// <param name="keyName"> Nome da chave da Enum</param>
        /// <param name="dictionary">Dicionário que contém as enums e os valores que irá ser realizada a conversão</param>
        public static T KeyEnum<T>(object keyName, Dictionary<T, string> dictionary)
        {
            foreach (var item in dictionary)
            {
                if (keyName.ToString().ToUpper() == item.Value.ToUpper())
                {
                    return item.Key;
                }
            }
            return default;
        }

        /// <summary>
        /// Obter a enum a partir do valor passado
        /// </summary>
        /// <typeparam name="T">Tipo da enum</typeparam>
        /// <param name="keyName"> Nome da chave da Enum</param>
        /// <param name="dictionary">Dicionário que contém as enums e os valores que irá ser realizada a conversão</param>
        public static string Key<T>(object keyName, Dictionary<T, string> dictionary)
        {
            foreach (var item in dictionary)
            {
                if (keyName.ToString().ToUpper() == item.Value.ToUpper())
                {
                    return item.Key.ToString();
                }
            }
            return null;
        }

        /// <summary>
        /// Obter o Hash Code da Enum pelo Valor
        /// </summary>
        /// <typeparam name="T">Tipo da enum</typeparam>
        /// <param name="keyName"> Nome da chave da Enum</param>
        /// <param name="dictionary">Dicionário que contém as enums e os valores que irá ser realizada a conversão</param>
        public static int HashCode<T>(object keyName, Dictionary<T, string> dictionary)
        {
            foreach (var item in dictionary)
            {
                if (keyName.ToString().ToUpper() == item.Value.ToUpper())
                {
                    return item.Key.GetHashCode();
                }
            }
            return -1;
        }

        /// <summary>
        /// Retorna uma lista de enum correspondente a lista de string passada
        /// </summary>
        public static List<T> GetEnumListFromNames<T>(string enumNames)
        {
            var result = new List<T>();
            var enumList = enumNames.Split(',').ToList();
            foreach (var name in enumList)
            {
                try
                {
                    result.Add((T)Enum.Parse(typeof(T), name));
                }
                catch
                {
                    // Do nothing
                }
            }
            return result;
        }

        /// <summary>
        /// Retorna uma lista de enum correspondente a lista de string passada
        /// </summary>
        public static List<T> GetEnumFromList<T>(List<string> list)
        {
            if (!list.IsNotNull())
            {
                return null;
            }

            var result = new List<T>();

            foreach (var name in list)
            {
                try
                {
                    result.Add((T)Enum.Parse(typeof(T), name));
                }
                catch
                {
                    // Do nothing
                }
            }

            return result;
        }

        /// <summary>
        /// Retornar uma lista com os valores da Enum
        /// </summary>
        public static List<T> GetListEnum<T>()
        {
            var type = typeof(T);
            var listEnum = new List<T>();
            foreach (var item in Enum.GetValues(type))
            {
                listEnum.Add(GetEnum<T>(item.ToString()));
            }
            return listEnum;
        }

        public static List<string> GetListEnumString<T>()
        {
            var type = typeof(T);
            var listEnum = new List<string>();
            foreach (var item in Enum.GetValues(type))
            {
                listEnum.Add(item.ToString());
            }
            return listEnum;
        }

        public static T GetEnum<T>(this int enumValue)
        {
            return ObjectUtils.Cast<T>(enumValue);
        }

        public static T GetEnum<T>(this object enumName)
        {
            return GetEnum<T>(enumName?.ToString());
        }

        public static T GetEnum<T>(this string enumName)
        {
            try
            {
                return (T)Enum.Parse(typeof(T), enumName);
            }
            catch
            {
                return default;
            }
        }

        public static T ToEnum<T>(this String value)
        {
            return EnumUtils.GetEnum<T>(value);
        }

        public static StatusEnum ParseStatus(string enumName)
        {
            return GetEnum<StatusEnum>(enumName);
        }

        public static List<Enum> SuccessEnums = new List<Enum>
        {
            StatusEnum.COMPLETED,
            StatusEnum.ACTIVE,
            StatusEnum.APPROVED,
            StatusEnum.CONFIRMED,
            StatusEnum.AUTHORIZED,
            StatusEnum.AWAITING_BANK_ACCOUNT_DELETE,
            StatusEnum.DONE,
            StatusEnum.CREDITED,
            StatusEnum.DEBITED,
            PaymentDunningStatusEnum.PAID,
        };

        public static List<Enum> WarningEnums = new List<Enum>
        {
            StatusEnum.NEED_ATTENTION,
            StatusEnum.DENIED,
            StatusEnum.CANCELLED,
            StatusEnum.REJECTED,
            StatusEnum.NOT_SENT,
            StatusEnum.BLOCKED,
            PaymentDunningHistoryStatusEnum.NEGOTIATION_FAIL,
            AuthorizationDeviceUpdateRequestStatus.REJECTED
        };

        public static bool IsCustomer(this NotificationReceiver receiver)
        {
            return receiver == NotificationReceiver.CUSTOMER || receiver == NotificationReceiver.NONE;
        }

        public static string GetValue(this ExtractPeriod period)
        {
            switch (period)
            {
                case ExtractPeriod.TODAY: return "today";
                case ExtractPeriod.LAST_7_DAYS: return "last7Days";
                case ExtractPeriod.LAST_15_DAYS: return "last15Days";
            }

            return null;
        }

        public static int ToInt(this Enum @this)
        {
            return ObjectUtils.Cast<int>(@this);
        }

        #endregion Public Methods
    }
}
