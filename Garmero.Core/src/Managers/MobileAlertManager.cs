/*
 * Keeps a rolling log of user actions in shared settings and sends error alerts to a backend, each
 * alert bundling the message, stack trace, that log and user identification. The public Alert
 * overloads build a model through BuildAlertModel and post it on a background task, and sending is
 * skipped but counted as success when the app is not on the latest version. An alert can also be
 * stored as pending and sent later by SendPendingAlert, which clears it only once the send reports
 * success.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Garmero.Core.Managers
{
    public static class MobileAlertManager
    {
        public static bool HasTrackWithTag(string tag)
        {
            return AppSharedSettings.UserActionTracking.Contains(tag);
        }

        public static void TrackAction(string tag, string text = "")
        {
            // Entries are separated by newlines; an empty setting splits into one empty entry,
            // which is removed below so the log never starts with a blank line.
            var trackedActions = AppSharedSettings.UserActionTracking.Split('\n').ToList();

            // When 100 entries are stored the oldest 25 are dropped before appending, so the log
            // never exceeds 100 lines: 100 becomes 75, then 76 after the append.
            if (trackedActions.Count >= 100)
            {
                trackedActions.RemoveRange(0, 25);
            }
            else if (trackedActions.Count == 1 && trackedActions.First().IsNullOrWhiteSpace())
            {
                trackedActions.RemoveAt(0);
            }

            trackedActions.Add(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", DefaultCulture.Culture) + "  " + tag + " => " + text);

            App.Println(trackedActions.Last());

            AppSharedSettings.UserActionTracking = string.Join("\n", trackedActions);
        }

        /// <summary>
        /// Uses the current call stack as the trace; if capturing it throws, the failure is
        /// reported through the exception overload with a note appended to the message.
        /// </summary>
        public static void Alert(string location, string customMessage)
        {
            try
            {
                Alert(location, customMessage, "No Message", new StackTrace().ToString());
            }
            catch (Exception exception)
            {
                Alert(exception, location, customMessage + "\n\nFalha ao obter stacktrace");
            }
        }

        public static void Alert(this Exception exception, string location)
        {
            Alert(exception, location, null);
        }

        public static void Alert(this Exception exception, string location, string customMessage)
        {
            Alert(location, customMessage, exception.Message, exception.StackTrace);
        }

        /// <summary>
        /// Only the model is built synchronously; the post runs on a background task whose result
        /// is ignored.
        /// </summary>
        private static void Alert(string location, string customMessage, string exceptionMessage, string stacktrace)
        {
            var mobileAlertModel = BuildAlertModel(location, customMessage, exceptionMessage, stacktrace);

            Task.Run(async () =>
                await Alert(mobileAlertModel)
            );
        }

        public static void SendPendingAlert()
        {
            var alertModel = AppSharedSettings.PendingAlert;

            if (alertModel.IsNull())
                return;

            Task.Run(async () =>
            {
                // The pending alert stays stored when the send fails, so a later call retries it.
                if (await Alert(alertModel))
                    AppSharedSettings.PendingAlert = null;
            });
        }

        public static void SavePendingAlert(string location, string exceptionMessage, string stacktrace)
        {
            var customMessage = "PendingAlert";

            customMessage += $"\n{VersionTracking.CurrentVersion} ({VersionTracking.CurrentBuild})";

            AppSharedSettings.PendingAlert = BuildAlertModel(location, customMessage, exceptionMessage, stacktrace);
        }

        private static async Task<bool> Alert(MobileAlertModel mobileAlertModel)
        {
            // Outdated builds return true without posting, so callers treat the alert as
            // delivered.
            if (!AppVersionManager.IsLatestVersion())
                return true;

            var response = await ApiMobileAlert.Post(mobileAlertModel);

            return response.ResponseRequest;
        }

        /// <summary>
        /// Numbers each argument from 1 and lists one per line; for example (null, "") gives "1
        /// &gt;&gt;&gt; NULL" and "2 &gt;&gt;&gt; string vazia". Angle brackets are removed from
        /// each text.
        /// </summary>
        public static string ValidateParameters(params object[] parameters)
        {
            var result = new List<string>();

            for (var i = 0; i < parameters.Length; i++)
            {
                if (parameters[i] == null)
                {
                    result.Add((i + 1) + " >>> NULL");
                    continue;
                }

                var parameterText = parameters[i].ToString();

                if (parameters[i] is string && ((string)parameters[i]) == string.Empty)
                    parameterText = "string vazia";

                parameterText = parameterText.Replace("<", "").Replace(">", "");
                result.Add((i + 1) + " >>> " + parameterText);
            }

            return string.Join("\n", result);
        }

        private static MobileAlertModel BuildAlertModel(string location, string customMessage, string exceptionMessage, string stacktrace)
        {
            var messageText = string.Empty;

            // Separates sections with one blank line: adds nothing at the start or after an
            // existing blank line, one newline after a single newline, otherwise two.
            void AddBreakLineIfNecessary()
            {
                if (string.IsNullOrEmpty(messageText))
                    return;

                if (messageText.EndsWith("\n\n"))
                    return;

                if (messageText.EndsWith("\n"))
                {
                    messageText += "\n";
                    return;
                }

                messageText += "\n\n";
            }

            if (!string.IsNullOrEmpty(exceptionMessage))
                messageText += $"<b>Exception Message:</b>\n{exceptionMessage}";

            if (!string.IsNullOrEmpty(customMessage))
            {
                AddBreakLineIfNecessary();

                messageText += $"<b>Custom Message:</b>\n{customMessage}";
            }

            // The UserTracker and ExtraData sections are always added, so the message is never
            // empty.
            AddBreakLineIfNecessary();

            messageText += $"<b>UserTracker:</b>\n{AppSharedSettings.UserActionTracking}";

            AddBreakLineIfNecessary();

            messageText += $"<b>ExtraData:</b>\n{GetExtraData()}";

            // Newlines are converted to <br> so the message reads as the same HTML that the
            // section headers use.
            var alert = new MobileAlertModel
            {
                ExceptionLocation = location ?? "Unknown",
                Message = messageText.Replace("\n", "<br>"),
                StackTrace = stacktrace
            };

            App.Println($"Alert [{alert.ExceptionLocation}]\n\t{messageText}");

            return alert;
        }

        private static string GetExtraData()
        {
            var dateWithTimeFormated = DateFormat.GetDateWithTimeFormatted(DateTime.Now);

            // Identifies the user by customer id when logged in and by the distinct id otherwise.
            return $"CustomerId: {(SharedCurrentUser.Logged ? SharedCurrentUser.CustomerId : AppSharedSettings.DistinctId)}\nHora: {dateWithTimeFormated}";
        }
    }
}
