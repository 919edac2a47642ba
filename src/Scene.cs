/*
 * Base class for scenes: every member is virtual and either does nothing or returns a zero vector.
 * A derived scene overrides only the camera, drawing, viewport and input handlers it needs, and
 * any of them can be called on a plain Scene without effect.
 */
using OpenTK.Graphics.OpenGL;
using OpenTK.Graphics;
using OpenTK;
using System.Windows.Forms;


namespace WindowsFormsApplication10
{
    public class Scene
    {
        public string name = "pusta";
        public string rname = "pusta";
        public bool rysujSiatkeX = false;
        public bool rysujSiatkeY = false;
        public bool rysujSiatkeZ = false;
        /// <summary>
        /// LongName returns rname, not name.
        /// </summary>
        public string LongName { get { return rname; } }
        public bool rysujLinie = false;

        /// <summary>
        /// Eye, target and up all default to the zero vector.
        /// </summary>
        public virtual OpenTK.Vector3 getEye()
        {
            return new OpenTK.Vector3(0);
        }
        public virtual OpenTK.Vector3 getTarget()
        {
            return new OpenTK.Vector3(0);
        }
        public virtual OpenTK.Vector3 getUp()
        {
            return new OpenTK.Vector3(0);
        }
        public virtual void Renderuj(SceneObj obiekt) 
        { 
        }
        public virtual void SetupViewport(int cx, int cy)
        { 
        }
        public virtual void glscene(int cx, int cy)
        { 
        }
        public virtual void KeyDown(KeyEventArgs e)
        {
        }
        public virtual void KeyUp(KeyEventArgs e)
        {
        }
        public virtual void MouseMove(MouseEventArgs e)
        {
        }
        public virtual void MouseDown(MouseEventArgs e)
        {
        }
        public virtual void MouseUp(MouseEventArgs e)
        {
        }

    }
}
