/*
 * Host for campaign request steps, with a read-only request model, a settable list of image paths
 * and a proceed call.
 */
using System.Collections.Generic;
using Garmero.Core.Models.PaymentCampaign.Request;

namespace Garmero.Droid.Views.PaymentCampaign.Request.Interfaces
{
    public interface IPaymentCampaignRequestStepHost
    {
        PaymentCampaignRequestDTO RequestModel { get; }
        List<string> ImagesPath { get; set; }
        void OnProceedRequested();
    }
}
