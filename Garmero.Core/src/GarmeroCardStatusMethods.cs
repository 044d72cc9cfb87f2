/*
 * Extension methods that each test a card status against one value, ACTIVE, BLOCKED or IN_TRANSIT;
 * any other status makes all three false.
 */
using System;

namespace Garmero.Core
{
    public static class GarmeroCardStatusMethods
    {
        public static Boolean IsActive( this GarmeroCardStatus garmeroCardStatus ) {
			return garmeroCardStatus == GarmeroCardStatus.ACTIVE;
		}

        public static Boolean IsBlocked( this GarmeroCardStatus garmeroCardStatus ) {
			return garmeroCardStatus == GarmeroCardStatus.BLOCKED;
		}
        
        public static Boolean IsInTransit( this GarmeroCardStatus garmeroCardStatus ) {
			return garmeroCardStatus == GarmeroCardStatus.IN_TRANSIT;
		}
    }
}
