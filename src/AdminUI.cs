/*
 * Moves a fax connector profile's settings between the stored Profile, whose "configure" tab holds
 * them, and an AdminPropGrid object shown in the property grid. PopulateUIwithProfileData copies
 * stored values into the grid and decrypts the SMTP password, while SaveProfile builds a fresh
 * configure tab from the grid, encrypts the password and stores the profile under its new name.
 * ResetProfile writes defaults into the stored profile and reloads the grid from it. The edit menu
 * and direct grid edits both change the same AdminPropGrid object and set Dirty, which load and
 * save clear again.
 */
namespace SolviDor
{
    using System;
    using DevComponents.DotNetBar;
    using eCopyEncryption;
    using eCopyShareScanSDK;
    using eCopyShareScanSDK.Helpers;
    using SolviDor.Properties;

    /// <summary>
    /// Admin UI main user control
    /// </summary>
    internal partial class AdminUI : AdminUIControl
    {
        #region Constructor(s)

        /// <summary>
        /// Default constructor, which registers profile Type.
        /// </summary>
        public AdminUI()
        {
            // Constructor failures are only logged, so the control can still be created with a
            // partly built UI.
            try
            {
                this.InitializeComponent();
                // Registers Profile as the profile type, which the casts of ProfilesManager
                // entries to Profile in the load, save and reset methods rely on.
                ProfilesManager.SetProfileType(typeof(Profile)); // Required
            }
            catch (Exception exception)
            {
                LogException(exception);
            }
        }

        #endregion

        #region Admin UI methods

        /// <summary>
        /// Populates admin UI with data.
        /// </summary>
        /// <param name="profileName">The name of the profile to open in Admin.</param>
        /// <returns>true - if success, false - otherwise.</returns>
        protected override bool PopulateUIwithProfileData(string profileName)
        {
            // A null name returns false without touching the grid, while any failure inside the
            // try is logged and rethrown, so false never comes from a failed load.
            var success = false;
            if (profileName == null)
                return success;

            try
            {
                var myProfile = (Profile)this.ProfilesManager[profileName];

                // Every setting lives on the tab stored under the key "configure", the same key
                // SaveProfile writes back.
                var configureTab = (ConfigureTab)myProfile.Tab["configure"];
                // The grid object is created on first load and reused after that, so the edit
                // dialog and later loads work on the same instance.
                if (this.propertyGrid.SelectedObject == null)
                    this.propertyGrid.SelectedObject = new AdminPropGrid();
                
                // Populate property grid
                var apg = (AdminPropGrid)this.propertyGrid.SelectedObject;

                var encPass = configureTab.Smtp.Password;
                // The stored password is encrypted with the MultiLastDigits mode, and SaveProfile
                // encrypts with the same mode, so the grid only ever holds plain text.
                var decPass = Encryption.GetInstance().DecryptString(encPass, Encryption.EncType.MultiLastDigits);
                apg.SmtpTested = configureTab.Smtp.Tested;
                apg.SmtpServer = configureTab.Smtp.Server;
                apg.SmtpPort = configureTab.Smtp.Port;
                apg.SmtpUseSsl = configureTab.Smtp.UseSsl;
                apg.SmtpUsername = configureTab.Smtp.Username;
                apg.SmtpPassword = decPass;
                
                apg.DelRepEmail = configureTab.DeliveryReport.Email;
                apg.DelRepConfigurable = configureTab.DeliveryReport.Configurable;
                
                apg.LandetroFmDomain = configureTab.LandetroFm.Domain;
                
                // Resolution and priority are stored as ints and shown as strings; SaveProfile
                // reverses this with StringToResolution and StringToPriority, so both conversions
                // must stay in step.
                apg.FrmtResolution = FaxResolution.ResolutionToString((FaxResolution.eResolution) configureTab.Format.Resolution); 
                apg.FrmtPriority = FaxPriority.PriorityToString((FaxPriority.ePriority) configureTab.Format.Priority); 
                apg.FrmtBillingCode = configureTab.Format.BillingCode;

                apg.CvrPgEnabled = configureTab.CoverPage.bCoverPageEnabled;
                apg.CvrPgCoverPage = configureTab.CoverPage.CoverPage;
                apg.CvrPgCoverNote = configureTab.CoverPage.CoverNote;
                apg.CvrPgCoverSubject = configureTab.CoverPage.CoverSubject;

                apg.AddrBkADLookup = configureTab.AddrBook.bADLookup;

                // Assigning SelectedObject again makes the grid show the values just copied in.
                this.propertyGrid.SelectedObject = apg;

                // A freshly loaded profile has no unsaved edits, so Dirty is cleared only after
                // every field has been copied.
                this.Dirty = false;
                success = true;
            }
            catch (Exception exception)
            {
                LogException(exception);
                throw;
            }
            return success;
        }

        /// <summary>
        /// Saves all the changes made in the profile.
        /// </summary>
        /// <param name="newProfileName">New name of the profile.</param>
        /// <param name="oldProfileName">Old name of the profile.</param>
        /// <returns>true - if success, false - otherwise.</returns>
        /// <remarks>Two parameters are required, because user can make changes and
        /// save under different profile name -- Save As</remarks>
        public override bool SaveProfile(string newProfileName, string oldProfileName)
        {
            // As with loading, false comes only from a null name; other failures are logged and
            // rethrown.
            var success = false;
            if (newProfileName == null)
                return success;

            try
            {
                // With Save As the new name may not exist yet, so a new Profile is created and
                // given that name as its Id.
                var myProfile = (Profile) this.ProfilesManager[newProfileName];
                if (myProfile == null)
                    myProfile = new Profile();

                myProfile.Id = newProfileName;

                // A new configure tab replaces the stored one in full, so only the fields copied
                // below survive a save.
                var configureTab = new ConfigureTab {Id = "configure"};
                
                // Get data from property grid
                if (this.propertyGrid.SelectedObject == null)
                    this.propertyGrid.SelectedObject = new AdminPropGrid();

                var apg = (AdminPropGrid) this.propertyGrid.SelectedObject;

                var encPass = Encryption.GetInstance().EncryptString(apg.SmtpPassword, Encryption.EncType.MultiLastDigits);
                configureTab.Smtp.Tested = apg.SmtpTested;
                configureTab.Smtp.Server = apg.SmtpServer;
                configureTab.Smtp.Port = apg.SmtpPort;
                configureTab.Smtp.UseSsl = apg.SmtpUseSsl;
                configureTab.Smtp.Username = apg.SmtpUsername;
                configureTab.Smtp.Password = encPass;
                // The profile's Configured flag follows the SMTP Tested value, so a profile counts
                // as configured only after its SMTP settings were tested.
                if (apg.SmtpTested)
                    myProfile.Configured = BoolOptions.Set;
                else
                    myProfile.Configured = BoolOptions.NotSet;

                configureTab.DeliveryReport.Email = apg.DelRepEmail;
                configureTab.DeliveryReport.Configurable = apg.DelRepConfigurable;
                
                configureTab.LandetroFm.Domain = apg.LandetroFmDomain;
                
                configureTab.Format.Resolution = (int) FaxResolution.StringToResolution(apg.FrmtResolution);
                configureTab.Format.Priority = (int) FaxPriority.StringToPriority(apg.FrmtPriority);
                configureTab.Format.BillingCode = apg.FrmtBillingCode;

                configureTab.CoverPage.bCoverPageEnabled = apg.CvrPgEnabled;
                configureTab.CoverPage.CoverPage = apg.CvrPgCoverPage;
                configureTab.CoverPage.CoverNote = apg.CvrPgCoverNote;
                configureTab.CoverPage.CoverSubject = apg.CvrPgCoverSubject;

                configureTab.AddrBook.bADLookup = apg.AddrBkADLookup;

                // The tab and the profile are both written back by key, which stores them under
                // newProfileName and leaves the entry under oldProfileName as it was.
                myProfile.Tab[configureTab.Id] = configureTab;

                this.ProfilesManager[newProfileName] = myProfile;

                this.Dirty = false;
                success = true;
            }
            catch (Exception exception)
            {
                LogException(exception);
                throw;
            }
            return success;
        }

        /// <summary>
        /// Resets the profile to its factory defaults.
        /// </summary>
        /// <param name="profileName">The name of the profile to reset.</param>
        /// <returns>true - if success, false - otherwise.</returns>
        public override bool ResetProfile(string profileName)
        {
            // Unlike load and save, reset also rejects an empty name.
            if (string.IsNullOrEmpty(profileName))
                return false;

            var myProfile = (Profile)this.ProfilesManager[profileName];
            // Set the profile label
            myProfile.Label = "LANDETRO FaxMaker";
            // Set the profile image
            myProfile.Image = "LANDETROFaxMaker.png";
            myProfile.Configured = BoolOptions.NotSet;
            // Set the profile description to empty
            myProfile.Description = string.Empty;
            // Connector setting defaults
            var configureTab = (ConfigureTab)myProfile.Tab["configure"];
            // These are the SMTP defaults: port 25, no SSL and no credentials, with Tested false
            // to match Configured being NotSet.
            configureTab.Smtp.Tested = false;
            configureTab.Smtp.Server = string.Empty;
            configureTab.Smtp.Port = 25;
            configureTab.Smtp.UseSsl = false;
            configureTab.Smtp.Username = string.Empty;
            configureTab.Smtp.Password = string.Empty;
            configureTab.DeliveryReport.Email = string.Empty;
            configureTab.DeliveryReport.Configurable = true;
            // The defaults leave delivery reports configurable and cover pages enabled, with
            // normal resolution and priority.
            configureTab.LandetroFm.Domain = "faxmaker.com";
            configureTab.Format.Resolution = (int)FaxResolution.eResolution.Normal;
            configureTab.Format.Priority = (int)FaxPriority.ePriority.Normal;
            configureTab.Format.BillingCode = string.Empty;
            configureTab.CoverPage.bCoverPageEnabled = true;
            configureTab.CoverPage.CoverPage = string.Empty;
            configureTab.CoverPage.CoverNote = string.Empty;
            configureTab.CoverPage.CoverSubject = string.Empty;
            configureTab.AddrBook.bADLookup = false;

            // The grid is refilled from the reset profile; the reset values are not yet saved from
            // the grid's point of view.
            this.PopulateUIwithProfileData(profileName);
            // This must follow the reload, because PopulateUIwithProfileData clears Dirty and the
            // reset still has to be saved.
            this.Dirty = true;
            return true;
        }

        /// <summary>
        /// Edit tool strip click event.
        /// </summary>
        /// <param name="sender">Object described the event source.</param>
        /// <param name="e">Event data.</param>
        private void editToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var apg = (AdminPropGrid) this.propertyGrid.SelectedObject;

            // The dialog gets copies of the grid values, so edits made in it change nothing until
            // the user confirms.
            var af = new AdminForm
            {
                SmtpTested = apg.SmtpTested,
                SmtpServer = apg.SmtpServer,
                SmtpPort = apg.SmtpPort,
                SmtpUseSsl = apg.SmtpUseSsl,
                SmtpUsername = apg.SmtpUsername,
                SmtpPassword = apg.SmtpPassword,
                DelRepEmail = apg.DelRepEmail,
                DelRepConfigurable = apg.DelRepConfigurable,
                LandetroFmDomain = apg.LandetroFmDomain,
                FrmtResolution = apg.FrmtResolution, 
                FrmtPriority = apg.FrmtPriority, 
                FrmtBillingCode = apg.FrmtBillingCode, 
                CvrPgEnabled = apg.CvrPgEnabled, 
                CvrPgCoverPage = apg.CvrPgCoverPage, 
                CvrPgCoverNote = apg.CvrPgCoverNote, 
                CvrPgCoverSubject = apg.CvrPgCoverSubject, 
                AddrBkADLookup = apg.AddrBkADLookup
            };

            var dlgRes = af.ShowDialog();

            // Only OK copies the dialog values back and marks the profile dirty; any other result
            // leaves the grid object and Dirty as they were.
            if (dlgRes == System.Windows.Forms.DialogResult.OK)
            {
                apg.SmtpTested = af.SmtpTested;
                apg.SmtpServer = af.SmtpServer;
                apg.SmtpPort = af.SmtpPort;
                apg.SmtpUseSsl = af.SmtpUseSsl;
                apg.SmtpUsername = af.SmtpUsername;
                apg.SmtpPassword = af.SmtpPassword;
                apg.DelRepEmail = af.DelRepEmail;
                apg.DelRepConfigurable = af.DelRepConfigurable;
                apg.LandetroFmDomain = af.LandetroFmDomain;
                apg.FrmtResolution = af.FrmtResolution; 
                apg.FrmtPriority = af.FrmtPriority; 
                apg.FrmtBillingCode = af.FrmtBillingCode; 
                apg.CvrPgEnabled = af.CvrPgEnabled; 
                apg.CvrPgCoverPage = af.CvrPgCoverPage; 
                apg.CvrPgCoverNote = af.CvrPgCoverNote; 
                apg.CvrPgCoverSubject = af.CvrPgCoverSubject;
                apg.AddrBkADLookup = af.AddrBkADLookup;

                this.propertyGrid.SelectedObject = apg;
                this.Dirty = true;
            }
            // The dialog is disposed in both cases, after its values have been read.
            af.Dispose();
        }

        /// <summary>
        /// Property Grid value changed event handler.
        /// </summary>
        /// <param name="s">source.</param>
        /// <param name="e">event argument.</param>
        private void propertyGrid_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            // The changed property is found by its display label, so this check depends on the
            // label matching the DeliveryReportEmail resource text.
            if (e.ChangedItem.Label == Resources.DeliveryReportEmail)
            {
                var email = e.ChangedItem.Value as string;
                // An empty or cleared email is accepted without validation.
                if (!string.IsNullOrEmpty(email))
                {
                    if (!Smtp.ValidateEmail(email))
                    {
                        System.Windows.Forms.MessageBox.Show(Resources.ValidEmail, Resources.Error,
                                                             System.Windows.Forms.MessageBoxButtons.OK,
                                                             System.Windows.Forms.MessageBoxIcon.Hand);
                        // An invalid address is put back to its previous value through the
                        // property descriptor, on the same object the grid shows.
                        e.ChangedItem.PropertyDescriptor.SetValue(this.propertyGrid.SelectedObject, e.OldValue);
                    }
                }
            }
            
            // Every grid change marks the profile dirty, including an email change that was put
            // back above.
            this.Dirty = true;
        }

        #endregion
    }
}
