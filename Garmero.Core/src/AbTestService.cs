/*
 * Wraps A/B test handling: ChooseVariant asks the API for a variant and stores the returned model
 * in SharedAbTests, while the other members answer eligibility checks from shared state.
 */
using System;
using System.Threading.Tasks;

namespace Garmero.Core
{
    public class AbTestService
    {
        public static async Task ChooseVariant(string abTestName)
        {
            var response = await ApiAbTestActions.ChooseVariant(abTestName);
            // A failed response stores nothing and raises nothing, so callers cannot tell it apart
            // from success.
            if (response.GetResponse(out AbTestModel abTestModel))
            {
                SharedAbTests.AddAbTest(abTestModel);
            }
        }

        public static bool CanChooseIdentificationSelfieAbTest()
        {
            // Only a juridica customer that is neither MEI nor individual is excluded; every other
            // combination, including non-juridica customers, returns true.
            if (SharedCustomerInfo.IsJuridica() && !SharedCustomerInfo.IsMei() && !SharedCustomerInfo.IsIndividual())
            {
                return false;
            }

            return true;
        }

        public static bool HasHomeBVariant()
        {
            return true;
        }
    }
}
