/*
 * Extension methods that each test a card type against one value, ACESSO_CARD_MASTERCARD,
 * PAYSMART_ELO or ELO_PREPAID; any other type makes all three false.
 */
using System;

namespace Garmero.Core
{
    public static class GarmeroCardTypeMethods
    {
        public static Boolean IsAcesso( this GarmeroCardType garmeroCardType ) {
			return garmeroCardType == GarmeroCardType.ACESSO_CARD_MASTERCARD;
		}

      	public static Boolean IsPaysmartElo( this GarmeroCardType garmeroCardType ) {
			return garmeroCardType == GarmeroCardType.PAYSMART_ELO;
		}

      	public static Boolean IsEloPrepaid( this GarmeroCardType garmeroCardType ) {
			return garmeroCardType == GarmeroCardType.ELO_PREPAID;
		}
    }
}
