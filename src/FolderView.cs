using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace WindowsFormsApplication10
{
    public class FolderView : TreeView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FolderView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Replaces the tree by one rooted at path, so each node's FullPath is its folder's path.
        /// A node holds its subfolders one level ahead: those of a folder's subfolders are read
        /// when it is expanded, so a large tree opens at once.
        /// </summary>
        public void inicjuj(string path)
        {
            Nodes.Clear();
            TreeNode korzen = Nodes.Add(path);
            dodajPodfoldery(korzen);
            korzen.Expand();
        }
        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            foreach (TreeNode wezel in e.Node.Nodes)
            {
                if (wezel.Nodes.Count == 0)
                    dodajPodfoldery(wezel);
            }
            base.OnBeforeExpand(e);
        }
        /// <summary>
        /// A folder that can't be read shows no subfolders.
        /// </summary>
        private void dodajPodfoldery(TreeNode wezel)
        {
            try
            {
                foreach (DirectoryInfo folder in new DirectoryInfo(wezel.FullPath).GetDirectories())
                {
                    wezel.Nodes.Add(folder.Name);
                }
            }
            catch
            {

            }
        }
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
            this.PathSeparator = "/";
        }

        #endregion
    }
}
