/*
 * Carries a chargeback request for one card statement entry. The constructor sets both ids and an
 * empty Documents list, leaving Reason null until it is assigned.
 */
using System.Collections.Generic;

namespace Garmero.Core
{
	public class GarmeroCardStatementChargeBackRequestModel
	{
		#region [ PROPERTIES ]
		public string StatementId { get; set; }
		public string GarmeroCardId { get; set; }
		public List<string> Documents { get; set; }
		public string Reason { get; set; }
        #endregion

        #region [ CONSTRUCTOR ]
        public GarmeroCardStatementChargeBackRequestModel( string garmeroCardId, string statementId )
		{
			this.GarmeroCardId		= garmeroCardId;
			this.StatementId		= statementId;
			this.Documents			= new List<string>();
		}
        #endregion
    }
}
