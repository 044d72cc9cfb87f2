/*
 * Builds the local file path of a payment checkout logo.
 */
using System.IO;
using Garmero.Core.Extensions;
using Garmero.Core.Managers;
using Garmero.Core.Models;

namespace Garmero.Core;

public static class PaymentCheckoutService
{
    public static string BuildLogoFilePath(InvoiceConfigModel invoiceConfigModel)
    {
        // Path.Combine throws when LogoName is null. If LogoName is a rooted path, the result is
        // LogoName alone.
        return Path.Combine(DirectoryManager.PaymentCheckoutLogo, invoiceConfigModel.LogoName);
    }
}
