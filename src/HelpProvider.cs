using System.IO;
using System.Windows.Forms;

namespace ChequebookManager
{
    /// <summary>
    /// Subclasses the framework HelpProvider so each form gets the same help file without setting
    /// HelpNamespace itself. The name hides System.Windows.Forms.HelpProvider inside this
    /// namespace.
    /// </summary>
    public class HelpProvider : System.Windows.Forms.HelpProvider
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion

        #region To initialize namespace

        public HelpProvider()
        {
            // This call is required by the Windows.Forms Component Designer.
            InitializeComponent();

            string exePath = Path.GetDirectoryName(Application.ExecutablePath);
            // Plain concatenation with a backslash, so the path is Windows-only and the help file
            // must sit under the executable's folder; the file's existence is never checked here.
            string path = exePath + @"\Help\!SSL!\WebHelp\FenvatraChequebookManagerHelp.htm";
            this.HelpNamespace = path;
        }

        /// <summary>
        /// The container disposes this component along with its owner.
        /// </summary>
        public HelpProvider(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            InitializeComponent();
            string exePath = Path.GetDirectoryName(Application.ExecutablePath);
            string path = exePath + @"\Help\!SSL!\WebHelp\FenvatraChequebookManagerHelp.htm";
            this.HelpNamespace = path;
        }

        /// <summary>
        /// Re-applies the same path the constructors set, for use after HelpNamespace has been
        /// changed.
        /// </summary>
        public void Init()
        {
            string exePath = Path.GetDirectoryName(Application.ExecutablePath);
            string path = exePath + @"\Help\!SSL!\WebHelp\FenvatraChequebookManagerHelp.htm";
            this.HelpNamespace = path;
        }

        #endregion
    }
}
