/*
 * Carries the new PIN for a card, passing the object id to the SynchronousCriticalAction
 * constructor.
 */
using System;
using Garmero.Core.Models.CriticalAction.Authorization;

namespace Garmero.Core
{
	public class GarmeroCardPinChangeRequestModel : SynchronousCriticalAction
	{
		#region [ PROPERTIES ]
		public string Pin { get; set; }
		#endregion

		#region [ CONSTRUTOR ]
		public GarmeroCardPinChangeRequestModel( String objectId ) : base( objectId ) { }
        #endregion
    }
}
