/*
 * Builds a small folder tree holding shape, vehicle and consist files and one .txt file. It then
 * checks that FolderView shows the subfolders under the root node, and that FileView lists only
 * the recognised files, in a fixed order by extension.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace WindowsFormsApplication10.Tests
{
    public class FolderViewTests
    {
        [Fact]
        public void TreeShowsSubfoldersWhoseFilesAreListed()
        {
            string root = Dane.NowyFolder();
            Directory.CreateDirectory(Path.Combine(root, "TRAINS/TRAINSET"));
            Directory.CreateDirectory(Path.Combine(root, "ROUTES"));
            foreach (string plik in new[] { "c.con", "w.wag", "e.eng", "m.s", "x.txt" })
                File.WriteAllText(Path.Combine(root, "TRAINS/TRAINSET", plik), "");
            FolderView folderView = new FolderView();
            FileView fileView = new FileView();

            folderView.inicjuj(root);

            Assert.Equal(root, folderView.Nodes[0].Text);
            Assert.Equal(new[] { "ROUTES", "TRAINS" }, folderView.Nodes[0].Nodes.Cast<System.Windows.Forms.TreeNode>().Select(n => n.Text).OrderBy(n => n));
            System.Windows.Forms.TreeNode trainset = folderView.Nodes[0].Nodes.Cast<System.Windows.Forms.TreeNode>().First(n => n.Text == "TRAINS").Nodes[0];
            // FullPath here joins with '/', so the tree must use '/' as its path separator.
            Assert.Equal(root + "/TRAINS/TRAINSET", trainset.FullPath);
            fileView.ListFiles(trainset.FullPath);
            // The expected order is .s, .eng, .wag, .con rather than by name, and x.txt is left
            // out.
            Assert.Equal(new[] { "m.s", "e.eng", "w.wag", "c.con" }, ((List<FileInfo>)fileView.DataSource).Select(f => f.Name));
        }
    }
}
