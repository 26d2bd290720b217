using System;
using Mercury.QTP.CustomServer;
using Syncfusion.Windows.Forms.Tools;
using System.Windows.Forms;

namespace Syncfusion.TestStudio.Tools
{
	public class CheckBoxAdv : CustomServerBase, IToolsCustomServerReplay
	{
		public CheckBoxAdv()
		{
		}


		#region Register Events
		/// <summary>
		/// This function registers the events that we want to listen to for our controls
		/// </summary>
		public override void InitEventListener()
		{

			Syncfusion.Windows.Forms.Tools.CheckBoxAdv oCheckBoxAdv = (Syncfusion.Windows.Forms.Tools.CheckBoxAdv)SourceControl;
			
			oCheckBoxAdv.Click += new EventHandler(CheckBoxadv_Click);
			// A double click records the same step as a single click, also using the inverted
			// click mapping.
			oCheckBoxAdv.DoubleClick += new EventHandler(CheckBoxadv_DoubleClick);
			oCheckBoxAdv.KeyDown += new KeyEventHandler(CheckBoxadv_KeyDown);


		}
		#endregion

		#region ReleaseEventListener

		public override void ReleaseEventListener()
		{
			Syncfusion.Windows.Forms.Tools.CheckBoxAdv oCheckBoxAdv = (Syncfusion.Windows.Forms.Tools.CheckBoxAdv)SourceControl;
			
			// Removing a new delegate instance works because delegates compare equal by target and
			// method, so this detaches the handlers added in InitEventListener.
			oCheckBoxAdv.Click -= new EventHandler(CheckBoxadv_Click);
			oCheckBoxAdv.DoubleClick -= new EventHandler(CheckBoxadv_DoubleClick);
			oCheckBoxAdv.KeyDown -= new KeyEventHandler(CheckBoxadv_KeyDown);

		}

		#endregion


		#region Event handling
		// Event handler for CheckBoxAdv state
		void CheckBoxadv_Click(Object sender, System.EventArgs e)
		{
			Syncfusion.Windows.Forms.Tools.CheckBoxAdv oCheckBoxAdv = (Syncfusion.Windows.Forms.Tools.CheckBoxAdv)SourceControl;
			string stateString=GetCheckSetStringClick(oCheckBoxAdv.CheckState);

				RecordFunction("CheckBoxAdvSet", RecordingMode.recmdSelectClick, new object[] { stateString });

		}


		void CheckBoxadv_KeyDown(Object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Syncfusion.Windows.Forms.Tools.CheckBoxAdv oCheckBoxAdv = (Syncfusion.Windows.Forms.Tools.CheckBoxAdv)SourceControl;
			// Only Space and Enter are recorded. Other keys produce no step.
			if(e.KeyCode==Keys.Space|| e.KeyCode==Keys.Enter)
			{
					string stateString=GetCheckSetStringKey(oCheckBoxAdv.CheckState);
					
					RecordFunction("CheckBoxAdvSet", RecordingMode.recmdSelectClick, new object[] { stateString });
			}

		}
		//event handler for doubleclick
		void CheckBoxadv_DoubleClick(Object sender, System.EventArgs e)
		{
			Syncfusion.Windows.Forms.Tools.CheckBoxAdv oCheckBoxAdv = (Syncfusion.Windows.Forms.Tools.CheckBoxAdv)SourceControl;
			string stateString=GetCheckSetStringClick(oCheckBoxAdv.CheckState);
				RecordFunction("CheckBoxAdvSet", RecordingMode.recmdSelectClick, new object[] { stateString });
		}
		#endregion // end event handling

		#region Checkbox Replay Methods
		public void CheckBoxAdvSet(string stateString)
		{
			//When a statement is replayed, this line tells QTP to get ready for replay
			//Specifically, all window handles will be recalculated for this control
			//The parameter specifies the maximum time to wait for a window
			try
			{
				// The largest wait this call is given for the window.
				PrepareForReplay((uint)int.MaxValue);
				Syncfusion.Windows.Forms.Tools.CheckBoxAdv oCheckBoxAdv = (Syncfusion.Windows.Forms.Tools.CheckBoxAdv)SourceControl;
				// The comparison is case-sensitive. Any other string, including "Null", leaves the
				// state unchanged.
				if(stateString=="ON")
				{
					oCheckBoxAdv.CheckState=System.Windows.Forms.CheckState.Checked;
					// The reported string is read back from the control after the assignment, so
					// the report reflects the state the control actually holds.
					stateString=GetCheckSetStringKey(oCheckBoxAdv.CheckState);
				}
				else if (stateString=="OFF")
				{
					oCheckBoxAdv.CheckState=System.Windows.Forms.CheckState.Unchecked;
					stateString=GetCheckSetStringKey(oCheckBoxAdv.CheckState);
				}
				else if (stateString=="INDETERMINATE")
				{
					oCheckBoxAdv.CheckState=System.Windows.Forms.CheckState.Indeterminate;
					stateString=GetCheckSetStringKey(oCheckBoxAdv.CheckState);
				}
				// The step is reported as passed even when the input string matched no branch. In
				// that case the original string is reported unchanged.
				ReplayReportStep("CheckBoxAdvSet", EventStatus.evStatusPassed,new object[] {stateString});

			}
			catch(Exception)
			{
				// An exception here reports the step as failed, so an unattended run is not held up.
				ReplayReportStep("CheckBoxAdvSet", EventStatus.EVENT_STATUS_FAILED, new object[] {stateString});
			}

		}
		#endregion // Replay Methods

		#region SupportFunctions
		/// <summary>
		/// This function returns the state string ("ON", "OFF", "INDETERMINATE", "Null")
		/// to record for click CheckBoxAdv messages
		/// </summary>
		/// <param name="CheckBoxAdvCheckState">check state of the checkbox</param>
		public string GetCheckSetStringClick(System.Windows.Forms.CheckState CheckBoxAdvCheckState)
		{
			string strResult ="";
			try
			{
				// Checked maps to "OFF" and Unchecked to "ON", the reverse of
				// GetCheckSetStringKey, so a click records the opposite of the state read here.
				// Indeterminate maps the same way in both.
				if(CheckBoxAdvCheckState==System.Windows.Forms.CheckState.Checked)
				{
					strResult ="OFF";
				}
				else if(CheckBoxAdvCheckState==System.Windows.Forms.CheckState.Unchecked)
				{
					strResult ="ON";
				}
				else if(CheckBoxAdvCheckState==System.Windows.Forms.CheckState.Indeterminate)
				{
					strResult ="INDETERMINATE";
				}
				else
				{
					// Reached only for a CheckState value outside the three defined enum members.
					strResult ="Null";
				}

				return strResult;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return strResult;
			}
		}
		/// <summary>
		/// This function returns the state string ("ON", "OFF", "INDETERMINATE", "Null")
		/// for Key CheckBoxAdv messages
		/// </summary>
		/// <param name="CheckBoxAdvCheckState">check state of the checkbox</param>
		public string GetCheckSetStringKey(System.Windows.Forms.CheckState CheckBoxAdvCheckState)
		{
			string strResult ="";
			try
			{
				// This mapping matches the replay strings directly: Checked gives "ON" and
				// Unchecked gives "OFF", so CheckBoxAdvSet uses it to report the state it just
				// applied.
				if(CheckBoxAdvCheckState==System.Windows.Forms.CheckState.Checked)
				{
					strResult ="ON";
				}
				else if(CheckBoxAdvCheckState==System.Windows.Forms.CheckState.Unchecked)
				{
					strResult ="OFF";
				}
				else if(CheckBoxAdvCheckState==System.Windows.Forms.CheckState.Indeterminate)
				{
					strResult ="INDETERMINATE";
				}
				else
				{
					strResult ="Null";
				}
				return strResult;
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return strResult;
			}
		}
		#endregion

		#region Support functions



		public CheckState GetChkBoxCheckState()
		{
			Syncfusion.Windows.Forms.Tools.CheckBoxAdv oCheckBoxAdv = (Syncfusion.Windows.Forms.Tools.CheckBoxAdv)SourceControl;
			return oCheckBoxAdv.CheckState;
		}
		public override WND_MsgFilter GetWndMessageFilter()
		{
			return WND_MsgFilter.Wnd_msg_fltr_wm_cmd;
		}

		public override RecordStatus OnMessage(ref Message tMsg)
		{
			return base.OnMessage(ref tMsg);
		}

		#endregion

	}

	#region Replay Interface
	/// <summary>
	/// The methods on this interface can be called as replay methods, and CheckBoxAdvSet is the
	/// method the recorded steps name.
	/// </summary>
	[ReplayInterfaceAttribute]
	public interface IToolsCustomServerReplay
	{
		void CheckBoxAdvSet(string stateString);
		string GetCheckSetStringClick(CheckState CheckBoxAdvCheckState);
		string GetCheckSetStringKey(CheckState CheckBoxAdvCheckState);
		CheckState GetChkBoxCheckState();
		
	}
	#endregion

}
