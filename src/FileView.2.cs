using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace WindowsFormsApplication10
{
    public class FileView : ListBox
    {
        private List<FileInfo> filelist = new List<FileInfo>();

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FileView()
        {
            InitializeComponent();
            

        }
        /// <summary>
        /// Rebuilds the list for one folder, grouped by extension in the order below. Any failure,
        /// such as a missing or unreadable folder, is swallowed and the box keeps showing its
        /// previous list.
        /// </summary>
        public void ListFiles(string name)
        {

            filelist = new List<FileInfo>();


            DirectoryInfo rootdir = null;
            try
            {
                rootdir = new DirectoryInfo(name);
                List<FileInfo> infs = new List<FileInfo>();


                infs.AddRange(rootdir.GetFiles("*.s"));
                infs.AddRange(rootdir.GetFiles("*.eng"));
                infs.AddRange(rootdir.GetFiles("*.wag"));
                infs.AddRange(rootdir.GetFiles("*.con"));


                foreach (FileInfo o in infs)
                {
                    filelist.Add(o);
                }
                
                // A new list instance is bound each time; rebinding the same instance would not
                // refresh the box.
                this.DataSource = filelist;
            }
            catch { 
            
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
        }

        

        #endregion
    }
}
