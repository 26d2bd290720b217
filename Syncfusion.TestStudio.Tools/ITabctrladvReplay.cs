/*
 * Declares the replay contract: one SelectPage call that takes a tab index, a tab name and a
 * caption.
 */
#pragma warning disable 1591

namespace Syncfusion.TestStudio.Tools
{
    using System.Windows.Forms;

    using Mercury.QTP.CustomServer;

    using Syncfusion.Windows.Forms.Tools;


	[ReplayInterface]
	public interface ITabctrladvReplay
    {
        void SelectPage(object index, string tabName, string tabText);
	}
}
