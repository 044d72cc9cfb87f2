/*
 * Describes a payment card as a user enters it and derives three results from it: a display string
 * that hides every digit group except the last, a brand found by matching the card's leading
 * digits against prefix tables, and a list of validation messages. ExtractBrand and its helper are
 * static and share no state with instances. Validate and its two private checks read the
 * instance's string fields. Validate collects every failing check into one ValidationResponse
 * instead of stopping at the first.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Garmero.Core
{
    public class CreditCardModel
    {
        public string Number { get; set; }

        public string HolderName { get; set; }

        public string ExpiryMonth { get; set; }

        public string ExpiryYear { get; set; }

        public string Ccv { get; set; }

        /// <summary>
        /// Initialised inline, so a newly constructed model already has a HolderInfo instance to
        /// fill in.
        /// </summary>
        public HolderInfoModel HolderInfo = new HolderInfoModel();

        /// <summary>
        /// Static and mutable, so it is shared by every instance. ExtractBrand can also return JCB
        /// and NONE, which are not in this list.
        /// </summary>
        public static List<CreditCardBrandEnum> SupportedBrands = new List<CreditCardBrandEnum>() {CreditCardBrandEnum.VISA, CreditCardBrandEnum.MASTERCARD, CreditCardBrandEnum.ELO,
            CreditCardBrandEnum.DINERS, CreditCardBrandEnum.DISCOVER, CreditCardBrandEnum.AMEX, CreditCardBrandEnum.HIPERCARD};

        public string NumberWithAsteriscs
        {
            // Passes Number through CreditCardMaskViewModel.Mask, treating a null result as empty,
            // and splits the result on single spaces. In every group except the last, each digit
            // becomes '*'. For example, a masked value "1234 5678 9012 3456" becomes "**** ****
            // **** 3456". A value with no spaces is a single group, so it comes back unchanged.
            get
            {
                string[] descriptionCardSplit = (CreditCardMaskViewModel.Mask(Number) ?? string.Empty).Split(' ');
                string descriptionCard = "";

                for (int j = 0; j < descriptionCardSplit.Length; j++)
                {
                    // The space is added after each earlier group rather than before each later
                    // one, so the result has no trailing space.
                    if (j < descriptionCardSplit.Length - 1)
                    {
                        descriptionCard += Regex.Replace(descriptionCardSplit[j], "[0-9]", "*") + " ";
                    }
                    else
                    {
                        descriptionCard += descriptionCardSplit[j];
                    }
                }
                return descriptionCard;
            }
        }

        /// <summary>
        /// Tests prefixes from longest to shortest and returns on the first match: the six-digit
        /// integer tables come first (ELO, then MASTERCARD, then DISCOVER), then the four-, three-,
        /// two- and one-digit string tables. It returns NONE when nothing matches or when anything
        /// inside the try throws. All tables are rebuilt on every call.
        /// </summary>
        public static CreditCardBrandEnum ExtractBrand(string cardNumber)
        {
            try
            {
                List<int> eloSix = new List<int>{401178, 401179, 431274, 438935, 451416, 457393, 457631, 457632,
                    504175, 627780, 636297, 636368, 650031, 650032, 650033};
                eloSix.AddRange(506699, 506778);
                eloSix.AddRange(509000, 509999);
	            // 515329, 541351 and 543627 are also in the MASTERCARD table. ELO is tested first,
	            // so a number starting 515329 returns ELO even though its first digit is 5. Values
	            // repeated inside this table do not change the result of Contains.
	            eloSix.AddRange(new List<int>{515329, 541351, 543627, 627780, 636297, 636368, 650031, 650032, 650033});
		        eloSix.AddRange(650035, 650051);
		        eloSix.AddRange(650405, 650439);
		        eloSix.AddRange(650485, 650538);
                eloSix.AddRange(650541, 650598);
		        eloSix.AddRange(650700, 650718);
		        eloSix.AddRange(650720, 650727);
		        eloSix.AddRange(650901, 650915);
		        eloSix.AddRange(650916, 650920);
		        eloSix.AddRange(651652, 651679);
		        eloSix.AddRange(655000, 655002);
                eloSix.AddRange(655004, 655019);
                eloSix.AddRange(655021, 655029);
                eloSix.AddRange(655031, 655058);

                List<int> mastercardSix = new List<int>{603689, 637529, 222635, 222647, 222924, 222964, 222999, 223030,
		        226500, 226508, 228822, 228888, 229252, 230010, 230020, 231020, 232030, 232200, 233000, 240000, 246706,
		        252525, 255147, 265442, 270228, 270280, 272099, 600430, 600889, 671884, 671886, 673999, 674300, 674303,
		        674309, 674312, 675000, 675050, 675983, 675995, 676002, 676058, 676065, 677003, 677008, 677010, 677012,
		        677014, 677016, 677950, 677960, 677970, 678424, 678537, 678546, 678556, 678702, 678846, 678988, 679932,
		        679951, 679980, 679984, 975230, 515329, 541351, 543627};
                mastercardSix.AddRange(222661, 222917);
                mastercardSix.AddRange(223001, 223021);
                mastercardSix.AddRange(229223, 229248);
                mastercardSix.AddRange(230026, 231000);
                mastercardSix.AddRange(232000, 232011);
                mastercardSix.AddRange(243000, 243001);
                mastercardSix.AddRange(252501, 252504);
                mastercardSix.AddRange(639000, 639099);
                mastercardSix.AddRange(670000, 670998);
                mastercardSix.AddRange(671099, 671881);
                mastercardSix.AddRange(672000, 673904);
                mastercardSix.AddRange(674316, 674861);
                mastercardSix.AddRange(675753, 675981);
                mastercardSix.AddRange(676068, 676994);
                mastercardSix.AddRange(677020, 677921);
                mastercardSix.AddRange(679000, 679927);

                
                List<int> discoverSix = new List<int>{655003, 655030};

                List<string> hipercardFour = new List<string>{"3841"};

                List<string> dinersFour = new List<string>{"6011"};

                List<string> jcbFour = new List<string>{"2131", "1800"};

                List<string> discoverThree = new List<string>{"301", "305"};

                List<string> hipercardTwo = new List<string>{"60"};

                List<string> dinersTwo = new List<string>{"36", "38"};

                List<string> amexTwo = new List<string>{"34", "37"};

                List<string> discoverTwo = new List<string>{"65"};

                List<string> jcbTwo = new List<string>{"35"};

                List<string> visaFirstDigit = new List<string>{"4"};

                List<string> mastercardFirstDigit = new List<string>{"5"};
                
                cardNumber = StringUtils.RemoveAllExceptNumbers(cardNumber);

                // All five prefixes are cut before any test. A digit string shorter than six makes
                // Substring(0, 6) throw ArgumentOutOfRangeException, and the empty catch turns
                // that into NONE. So "4123" yields NONE, not VISA.
                string firstSixDigits = cardNumber.Substring(0, 6);
                string firstFourDigits = cardNumber.Substring(0, 4);
                string firstThreeDigits = cardNumber.Substring(0, 3);
                string firstTwoDigits = cardNumber.Substring(0, 2);
                string firstDigit = cardNumber.Substring(0, 1);

                if(ExistsFirstDigitsInBinList(firstSixDigits, eloSix))
                {
                    return CreditCardBrandEnum.ELO;
                }
                if(ExistsFirstDigitsInBinList(firstSixDigits, mastercardSix))
                {
                    return CreditCardBrandEnum.MASTERCARD;
                }
                if(ExistsFirstDigitsInBinList(firstSixDigits, discoverSix))
                {
                    return CreditCardBrandEnum.DISCOVER;
                }
                if(hipercardFour.IndexOf(firstFourDigits) != -1)
                {
                    return CreditCardBrandEnum.HIPERCARD;
                }
                if(dinersFour.IndexOf(firstFourDigits) != -1)
                {
                    return CreditCardBrandEnum.DISCOVER;
                }
                if(jcbFour.IndexOf(firstFourDigits) != -1)
                {
                    return CreditCardBrandEnum.JCB;
                }
                if(discoverThree.IndexOf(firstThreeDigits) != -1)
                {
                    return CreditCardBrandEnum.DINERS;
                }
                if(hipercardTwo.IndexOf(firstTwoDigits) != -1)
                {
                    return CreditCardBrandEnum.HIPERCARD;
                }
                if(dinersTwo.IndexOf(firstTwoDigits) != -1)
                {
                    return CreditCardBrandEnum.DINERS;
                }
                if(amexTwo.IndexOf(firstTwoDigits) != -1)
                {
                    return CreditCardBrandEnum.AMEX;
                }
                if(discoverTwo.IndexOf(firstTwoDigits) != -1)
                {
                    return CreditCardBrandEnum.DISCOVER;
                }
                if(jcbTwo.IndexOf(firstTwoDigits) != -1)
                {
                    
                    return CreditCardBrandEnum.JCB;
                }
                // Trace for "4111111111111111": 411111 is in no six-digit table, and 4111, 411 and
                // 41 match no shorter table. Only the first digit 4 matches, giving VISA.
                if(visaFirstDigit.IndexOf(firstDigit) != -1)
                {
                    
                    return CreditCardBrandEnum.VISA;
                }
                if(mastercardFirstDigit.IndexOf(firstDigit) != -1)
                {
                    return CreditCardBrandEnum.MASTERCARD;
                }
            }
            catch
            {

            }

            return CreditCardBrandEnum.NONE;
        }
        /// <summary>
        /// Parses the six-digit prefix to an int and tests membership. The parameter named eloSix
        /// receives whichever six-digit table the caller passes. Six digits always fit in an int. A
        /// non-digit character makes Convert.ToInt32 throw FormatException, which ExtractBrand's
        /// catch absorbs.
        /// </summary>
        private static bool ExistsFirstDigitsInBinList(string firstSixDigits, List<int> eloSix)
        {
            int firstSixDigitsAsInt = Convert.ToInt32(firstSixDigits);   
            
            return eloSix.Contains(firstSixDigitsAsInt);
        }

        /// <summary>
        /// Every check runs regardless of earlier failures. An empty month therefore adds both the
        /// incomplete-fields message and the month-range message. A non-numeric month or year makes
        /// int.Parse throw FormatException out of this method, because nothing here catches it.
        /// </summary>
        public ValidationResponse Validate()
        {
            ValidationResponse response = new ValidationResponse();

            if (string.IsNullOrEmpty(this.Number) || string.IsNullOrEmpty(this.HolderName) ||
                string.IsNullOrEmpty(this.ExpiryMonth) || string.IsNullOrEmpty(this.ExpiryYear) || string.IsNullOrEmpty(this.Ccv))
            {
                response.AddError("Informações do cartão de crédito incompletas. Por favor, preencha todos os campos.");
            }

            if (!CreditCardValidator.Validate(this.Number))
            {
                response.AddError("O número do cartão é inválido");
            }

            if (!ValidateExpiryMonth(this.ExpiryMonth))
            {
                response.AddError("O mês do vencimento do cartão deve ser entre 01 e 12.");
            }

            // The year is compared as a whole number, so a two-digit "27" parses to 27, falls
            // below the current year and fails.
            if (!ValidateExpiryYear(this.ExpiryYear))
            {
                response.AddError("O ano do vencimento do cartão deve ser igual ou superior a " + DateTime.Now.Year.ToString());
            }

            // The same-year month check takes "now" from DateFormat.GetDateTime(), while the year
            // check uses DateTime.Now. In month 5 of the current year, expiry month "04" adds the
            // error and "05" passes, so a card expiring this month is still accepted. The null or
            // empty guards keep int.Parse away from blank fields, which are already reported
            // above.
            DateTime now = DateFormat.GetDateTime();

            if (!string.IsNullOrEmpty(this.ExpiryYear) && !string.IsNullOrEmpty(this.ExpiryMonth) &&
                (int.Parse(this.ExpiryYear) == now.Year) && (int.Parse(this.ExpiryMonth) < now.Month))
            {
                response.AddError("O mês do vencimento do cartão deve ser igual ou superior ao mês atual.");
            }

            return response;
        }
        /// <summary>
        /// Accepts 1 to 12 inclusive, so "01" and "1" both pass. A null or empty value returns
        /// false.
        /// </summary>
        private bool ValidateExpiryMonth(string expiryMonth)
        {
            if (!string.IsNullOrEmpty(expiryMonth))
            {
                if (int.Parse(this.ExpiryMonth) >= 1 && int.Parse(this.ExpiryMonth) <= 12)
                {
                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// A null or empty year returns false. The current year itself passes.
        /// </summary>
        private bool ValidateExpiryYear(string expiryYear)
        {
            if (!string.IsNullOrEmpty(expiryYear))
            {
                if (int.Parse(expiryYear) >= DateTime.Now.Year)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
