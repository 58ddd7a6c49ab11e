// Stand-in for the scanning host's SDK (eCopyShareScanSDK.Helpers), not the real library: the base of
// a connector's setup screen in the host's console. Only the members that the connector calls, and
// the one that the console stand-in (example/) drives.
using System;
using System.Windows.Forms;

namespace eCopyShareScanSDK.Helpers
{
    public class AdminUIControl : UserControl
    {
        public AdminUIControl()
        {
            ProfilesManager = new ProfilesManager();
        }

        public ProfilesManager ProfilesManager { get; private set; }

        private bool _dirty;

        /// <summary>
        /// The screen holds changes not saved yet. Console side: whenever it is set, the console
        /// shows the screen anew, its property grids read from their objects again.
        /// </summary>
        public bool Dirty
        {
            get { return _dirty; }
            set
            {
                _dirty = value;
                Reshow(this);
            }
        }

        private static void Reshow(System.Windows.Forms.Control parent)
        {
            foreach (System.Windows.Forms.Control child in parent.Controls)
            {
                if (child is PropertyGrid)
                    child.Refresh();
                else
                    Reshow(child);
            }
        }

        protected void LogException(Exception exception)
        {
            SDKTrace.WriteLine(exception);
        }

        /// <summary>
        /// Console side: opens a profile on the screen.
        /// </summary>
        public bool OpenProfile(string profileName)
        {
            return PopulateUIwithProfileData(profileName);
        }

        protected virtual bool PopulateUIwithProfileData(string profileName)
        {
            return false;
        }

        public virtual bool SaveProfile(string newProfileName, string oldProfileName)
        {
            return false;
        }

        public virtual bool ResetProfile(string profileName)
        {
            return false;
        }
    }
}
