/*
 * Carries the last digits, PIN and PIN confirmation for activating a card, passing the id to the
 * SynchronousCriticalAction constructor.
 */
using Garmero.Core.Models.CriticalAction.Authorization;
using System;

namespace Garmero.Core
{
	public class GarmeroCardActivationRequestModel : SynchronousCriticalAction
	{
		#region [ PROPERTIES ]
		public string LastDigits { get; set; }
		public string Pin { get; set; }
		public string PinConfirmation { get; set; }
        #endregion

        #region [ CONSTRUCTOR ]
        public GarmeroCardActivationRequestModel(String id ) : base( id ) { }
        #endregion
    }
}
