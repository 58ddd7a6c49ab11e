/*
 * The error form's OK handler returns the user to the form named by the request's target, taken
 * from the mediator's FormsManager. It disables refresh and sends the whole form rather than only
 * its changes.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using eCopyShareScanSDK;
using SolviDor.Properties;

namespace SolviDor
{
	[ComVisible(false)]
	[Serializable]
	[XmlRoot("form")]
	public class ErrorForm: Form
	{

		public bool Ok_Click(Request curRequest, out Form responseForm, 
			ref bool sendChangesOnly)
		{
			// Mediator must be an SSManagerComm, or this cast throws.
			SSManagerComm mediator = (SSManagerComm) Mediator;
			responseForm = mediator.FormsManager
				[curRequest.Target, true];

			responseForm.Refresh = BoolOptions.False;
			sendChangesOnly = false;
			return true;
		}
	} // end class ErrorForm
}
