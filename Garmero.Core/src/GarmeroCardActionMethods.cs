/*
 * Tells which card actions need an authorization device: BLOCK, REMOVE, CHANGE_PIN and UNBLOCK
 * return true, every other action false.
 */
using System;

namespace Garmero.Core
{
	public static class GarmeroCardActionMethods
    {
		public static Boolean RequireAuthorizationDevice( this GarmeroCardAction garmeroCardAction ) {
			if ( garmeroCardAction == GarmeroCardAction.BLOCK )						return true;
			if ( garmeroCardAction == GarmeroCardAction.REMOVE )					return true;
			if ( garmeroCardAction == GarmeroCardAction.CHANGE_PIN )				return true;
			if ( garmeroCardAction == GarmeroCardAction.UNBLOCK )					return true;

			return false;
		}
	}
}
