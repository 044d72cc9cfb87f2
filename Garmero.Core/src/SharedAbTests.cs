/*
 * Resolves which A/B test variant applies to the user. A variant in the remote config list
 * "finished_ab_tests" wins, then the one stored in the user's shared settings. A is the fallback,
 * and it is also returned when anything throws, after the error is sent to MobileAlertManager.
 */
using Garmero.Core.Managers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garmero.Core
{
    public class SharedAbTests
    {
        private static List<AbTestModel> AbTests
        {
            get => UserSharedSettings.AbTests;
        }

        public static bool CheckVariant(AbTestEnum abTest, AbTestVariantEnum expectedVariant)
        {
            return GetAbTestVariant(abTest) == expectedVariant;
        }

        public static AbTestVariantEnum GetAbTestVariant(AbTestEnum abTest)
        {
            try
            {
                var finishedAbTests = FirebaseCore.GetRemoteConfigValue<List<AbTestModel>>("finished_ab_tests");

                if (finishedAbTests.IsNotNull() && finishedAbTests.TryFindValue(abTestModel => abTestModel.AbTestEnum == abTest, out var abTestFinished))
                {
                    return abTestFinished.Variant.GetEnum<AbTestVariantEnum>();
                }

                if (AbTests.IsNotNull() && AbTests.TryFindValue(abTestModel => abTestModel.AbTestEnum == abTest, out var currentAbTest))
                {
                    return currentAbTest.Variant.GetEnum<AbTestVariantEnum>();
                }

                return AbTestVariantEnum.A;
            }
            catch (Exception e)
            {
                MobileAlertManager.Alert(e, "SharedAbTests.GetAbTestVariant");
                return AbTestVariantEnum.A;
            }
        }

        public static bool HasAbTest(string abTestName)
        {
            // Matches by OriginalName, not by the enum value.
            return AbTests.Any(abTestModel => abTestModel.OriginalName == abTestName);
        }

        public static void AddAbTest(AbTestModel abTestModel)
        {
            // Dropping any entry with the same OriginalName keeps each name once, so adding
            // replaces.
            List<AbTestModel> abTests = AbTests.FindAll(abTest => abTest.OriginalName != abTestModel.OriginalName).ToList();

            abTests.Add(abTestModel);

            UserSharedSettings.AbTests = abTests; //Se estiver apenas usando "Tests.Add" não irá acionar o Shared
        }
    }
}
