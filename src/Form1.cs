/*
 * Main window tying the file browser, the loaders and the OpenGL view together. The constructor
 * reads a root folder from the file "tsroot" into the folder tree and sets up two scenes.
 * Selecting a folder fills the file list, and the Load button loads the selected file by extension
 * into aktualnyo. A 40 ms timer repaints the GL control, where the current scene renders
 * aktualnyo. Input events, grid checkboxes and resizes go to the current scene, and the Export tab
 * writes aktualnyo as OBJ.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace WindowsFormsApplication10
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread; it only starts in glControl1_Load, so
        /// timed repaints begin after the GL control has loaded.
        /// </summary>
        private Timer renderTimer = new Timer();
        private int ipliks = 0;
        private Fengfile plike = new Fengfile();
        private Fconfile plikc = new Fconfile();
        private List<Scene> sceny = new List<Scene>();
        /// <summary>
        /// Starts as an empty SceneObj so painting and export have an object before any file is
        /// loaded.
        /// </summary>
        private SceneObj aktualnyo = new SceneObj();
        private Scene aktualnyscn = new Scene();

        
        public Form1()
        {
            
            InitializeComponent();

           // The path is relative to the working directory, and a missing file throws out of the
           // constructor; ReadToEnd keeps any trailing newline in the path.
           System.IO.StreamReader rfile = new System.IO.StreamReader("tsroot");
            string path = rfile.ReadToEnd();
            rfile.Close();
            folderView1.inicjuj(path);
            
            // The list order matches listBox1's indexes, which listBox1_SelectedIndexChanged uses
            // to pick the current scene.
            sceny.Add(new SceneFree("Free1"));
            sceny.Add(new SceneRotate("Rotate1"));
            aktualnyscn = sceny[0];
            listBox1.DataSource = sceny;
            
            renderTimer.Tick += new EventHandler(renderTimerEvent); 
            // 40 ms gives at most 25 repaints per second.
            renderTimer.Interval = 40;
        }
        

        private void glControl1_Paint(object sender, PaintEventArgs e)
        {
            
            // The current scene draws the current object, then the back buffer is shown.
            aktualnyscn.Renderuj(aktualnyo);
            GL.Flush();
            glControl1.SwapBuffers();
        }

        private void renderTimerEvent(object myObject, EventArgs myEventArgs)
        {
            // Invalidate only queues a Paint; stopping and re-enabling restarts the 40 ms
            // countdown from this tick.
            renderTimer.Stop(); 
            glControl1.Invalidate();

            renderTimer.Enabled = true;
        }

        

        private void glControl1_Load(object sender, EventArgs e)
        {
            
            int w = glControl1.Width;
            int h = glControl1.Height;

            // SetupViewport gets the control's size at load time; later size changes go through
            // glControl1_Resize.
            renderTimer.Start();
            aktualnyscn.SetupViewport(w,h);
            
        }

        private void glControl1_KeyDown(object sender, KeyEventArgs e)
        {
            aktualnyscn.KeyDown(e);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Both a folder and a file must be selected, since the path and the name come from the
            // two views.
            if (folderView1.SelectedNode == null || fileView1.SelectedItem == null)
                return;
            string sciezka = folderView1.SelectedNode.FullPath;
            FileInfo plik = (FileInfo)fileView1.SelectedItem;
            string nazwaf = plik.Name;
            Console.WriteLine(plik.Extension);
            // Extensions are compared case-sensitively, so a file such as "A.S" matches no branch
            // and aktualnyo stays unchanged. Each branch first resets TexLib.jesttextur and
            // SfileLib, then loads, then calls TexLib.GLTextures.
            if (plik.Extension == ".s")
            {
                TexLib.jesttextur = 0;
                SfileLib.reset();
                // The returned index picks the loaded entry out of SfileLib.sfiles once loadAll
                // has run.
                ipliks = SfileLib.addSfile(sciezka + "/", nazwaf);
                SfileLib.loadAll();
                TexLib.GLTextures();
                aktualnyo = SfileLib.sfiles[ipliks];
            }
            if (plik.Extension == ".eng" || plik.Extension == ".wag")
            {
                plike = new Fengfile();
                TexLib.jesttextur = 0;
                SfileLib.reset();
                plike.init(sciezka + "/", nazwaf);
                plike.load(sciezka + "/", nazwaf);
                SfileLib.loadAll();
                TexLib.GLTextures();

                // loaded is set only after loading and textures have finished.
                plike.loaded = 1;
                aktualnyo = plike;
            }
            if (plik.Extension == ".con")
            {
                plikc = new Fconfile();
                TexLib.jesttextur = 0;
                SfileLib.reset();
                plikc.load(sciezka + "/", nazwaf);
                SfileLib.loadAll();
                TexLib.GLTextures();
                TexLib.GLTextures();
                plikc.loaded = 1;
                aktualnyo = plikc;
            }
 
        }

        /// <summary>
        /// Only the current scene is told the new size; scenes selected later get SetupViewport
        /// from listBox1_SelectedIndexChanged instead.
        /// </summary>
        private void glControl1_Resize(object sender, EventArgs e)
        {
            
            int w = glControl1.Width;
            int h = glControl1.Height;
            
            aktualnyscn.glscene(w,h);
        }

        private void glControl1_KeyUp(object sender, KeyEventArgs e)
        {
            aktualnyscn.KeyUp(e);
        }

        private void glControl1_MouseMove(object sender, MouseEventArgs e)
        {
            aktualnyscn.MouseMove(e);
        }

        private void glControl1_MouseDown(object sender, MouseEventArgs e)
        {

            aktualnyscn.MouseDown(e);
        }

        private void glControl1_MouseUp(object sender, MouseEventArgs e)
        {
            aktualnyscn.MouseUp(e);
        }

        private void folderView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            
            // FullPath joins the node texts from the root down, which ListFiles treats as a
            // directory path.
            string ss = folderView1.SelectedNode.FullPath;

            fileView1.ListFiles(ss);

             
        }

        private void otwórzFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog path = new FolderBrowserDialog();

            if (path.ShowDialog() == DialogResult.OK)
            {
                string dir = path.SelectedPath;

                // Choosing a folder replaces the tree's root with the chosen folder.
                folderView1.inicjuj(dir);
            }
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            int w = glControl1.Width;
            int h = glControl1.Height;

            aktualnyscn = sceny[listBox1.SelectedIndex];
            // Checking Enabled skips SetupViewport until glControl1_Load has started the timer.
            if(renderTimer.Enabled)
            aktualnyscn.SetupViewport(w, h);
        }

        

        /// <summary>
        /// The flag is written to the current scene only, so switching scenes does not carry the
        /// checkbox states over.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if(checkBox1.Checked){
                aktualnyscn.rysujLinie = true;
            }else{
                aktualnyscn.rysujLinie = false;        
            }
        }

        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            if(checkBox2.Checked){
                aktualnyscn.rysujSiatkeX = true;
            }else{
                aktualnyscn.rysujSiatkeX = false;        
            }
        }

        private void checkBox3_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox3.Checked)
            {
                aktualnyscn.rysujSiatkeY = true;
            }
            else
            {
                aktualnyscn.rysujSiatkeY = false;
            }
        }

        private void checkBox4_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox4.Checked)
            {
                aktualnyscn.rysujSiatkeZ = true;
            }
            else
            {
                aktualnyscn.rysujSiatkeZ = false;
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog path = new FolderBrowserDialog();

            if (path.ShowDialog() == DialogResult.OK)
            {
                string dir = path.SelectedPath;
                Fobjfile obj1 = new Fobjfile();
               
                
                    // checkBox6 decides whether textures are exported along with the geometry.
                    obj1.exportAsObj(aktualnyo, dir, checkBox6.Checked);

            }
            
        }
    }
}
