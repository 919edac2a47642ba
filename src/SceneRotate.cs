/*
 * Implements a Scene with a fixed-direction camera and a model turned by mouse drags. Renderuj
 * builds the view from getEye, getTarget and getUp, then applies the pitch katov and yaw kato
 * accumulated by patrzY and patrzX, lights the scene and draws the optional grids and the object.
 * Mouse and key handlers only update fields that the next Renderuj reads; the move methods are
 * empty hooks for subclasses.
 */
using System;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using System.Windows.Forms;
namespace WindowsFormsApplication10
{
    public class SceneRotate : Scene
    {


        /// <summary>
        /// Last pointer position seen during a drag; each move event is compared with it.
        /// </summary>
        int starex, starey;
        /// <summary>
        /// 1 while Space is held, turning W and S into moveUp and moveDown.
        /// </summary>
        int jestspacja;
        public float akto = 0.0f;
        public float aktwx = 0.0f;
        public float aktwy = 0.0f;
        public float aktwz = 0.0f;
        public float obx = 0;
        public float oby = 3;
        public float obz = 15;
        public float kato = 0.0f;
        public float katov = 0.0f;
        public int przesx = 3;
        public int przesy = 1;
        public int przesz = 3;
        int lpm = 0, ppm = 0;
        private float[] LightAmbient = { 0.2f, 0.2f, 0.2f, 0.2f };
        private float[] LightDiffuse = { 1f, 1f, 1f, 1f };
        /// <summary>
        /// A fourth component of 0 makes Light0 a directional light in OpenGL.
        /// </summary>
        private float[] LightPosition = { 5f, 6f, 2f, 0 };

        public SceneRotate(string name)
        {
            this.name = name;
            rname = "R." + name;
        }
        public override Vector3 getEye()
        {
            return new    Vector3(obx-aktwx, oby+aktwy,obz+aktwz);
        }
        /// <summary>
        /// The angles are constants, so the target always sits about 35 units along -z from the eye
        /// (sin 3.14 * 35 is about 0.06, cos 3.14 * 35 about -35); with the defaults the eye is (0,
        /// 3, 15) and the target about (0.06, 3, -20).
        /// </summary>
        public override Vector3 getTarget()
        {
            return new Vector3(obx + (float)Math.Sin(3.14) * 35 - aktwx,
            oby + (float)Math.Sin(0.0) * 20 + aktwy,
            obz + (float)Math.Cos(3.14) * 35 + aktwz);
        }
        public override Vector3 getUp()
        {
            return new Vector3(0, 1, 0);
        }
        public virtual void moveForward() { }
        public virtual void moveBackward() { }
        public virtual void moveLeft() { }
        public virtual void moveRight() { }
        public virtual void moveUp() { }
        public virtual void moveDown() { }
        public virtual void patrzX(float f) {kato =kato + f;}
        public virtual void patrzY(float f) { katov = katov+f; }

        public override void SetupViewport(int cx, int cy)
        {
            //OpenGL settings
            GL.Enable(EnableCap.CullFace);
            GL.Enable(EnableCap.Texture2D);
            GL.ClearColor(0.0f, 0.0f, 0.0f, 0.0f);
            GL.ClearDepth(1f);
            GL.DepthFunc(DepthFunction.Lequal);
            GL.Enable(EnableCap.DepthTest);
            // Fragments with alpha below 0.9 are discarded.
            GL.AlphaFunc(AlphaFunction.Gequal, 0.9f);
            GL.Enable(EnableCap.AlphaTest);
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
            glscene(cx, cy);
        }

        public override void glscene(int cx, int cy)
        {
            int w = cx;
            int h = cy;
            double aspect_ratio;
            // A zero height would divide by zero, so the width is used as the ratio instead.
            if (cy == 0)
                aspect_ratio = w;
            else aspect_ratio = (double)w / h;
            GL.Viewport(0, 0, w, h);
            GL.MatrixMode(MatrixMode.Projection);
            GL.LoadIdentity();
            GLu.Perspective(55.0, aspect_ratio, 1.0, 20000.0);
            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadIdentity();
            GL.DrawBuffer(DrawBufferMode.Back);
            GL.Enable(EnableCap.Lighting);
            GL.Enable(EnableCap.DepthTest);

        }
        public override void Renderuj(SceneObj obiekt)
        {

            GL.ClearColor(0.0f, 0.0f, 0.0f, 1.0f);
            GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
            // The rotations follow LookAt, so they turn the scene about the world axes rather than
            // moving the eye; the light position set below is transformed by this same matrix.
            Matrix4 lookat = Matrix4.LookAt(getEye(), getTarget(), getUp());
            GL.MatrixMode(MatrixMode.Modelview);
            GL.LoadMatrix(ref lookat);
            GL.Rotate(katov, 1f,0,0);
            GL.Rotate(kato, 0, 1f, 0);


            GL.Light(LightName.Light0, LightParameter.Ambient, LightAmbient);
            GL.Light(LightName.Light0, LightParameter.Diffuse, LightDiffuse);
            GL.Light(LightName.Light0, LightParameter.Position, LightPosition);

            GL.Enable(EnableCap.Light0);
            // Texturing is off while the grids and line are drawn in flat colors, then back on
            // with a white material for the object.
            GL.Disable(EnableCap.Texture2D);

            if (rysujSiatkeX)
                GLu.rysujSiatkeX(Color4.GreenYellow);
            if (rysujSiatkeY)
                GLu.rysujSiatkeY(Color4.GreenYellow);
            if (rysujSiatkeZ)
                GLu.rysujSiatkeZ(Color4.GreenYellow);
            if (rysujLinie)
                GLu.rysujLinie(Color4.Red);
            GL.Material(MaterialFace.FrontAndBack, MaterialParameter.AmbientAndDiffuse, Color4.White);
            GL.Enable(EnableCap.Texture2D);

            if (obiekt.loaded == 1)
                obiekt.renderuj();

        }
        public override void KeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space) jestspacja = 1;
            switch (e.KeyCode)
            {

                case Keys.A: this.moveLeft(); break;
                case Keys.D: this.moveRight(); break;
                // W and S are the only keys whose action depends on Space; every move call does
                // nothing here unless a subclass overrides it.
                case Keys.W:
                    if (jestspacja == 1) this.moveUp(); else
                        this.moveForward();
                    break;
                case Keys.S:
                    if (jestspacja == 1) this.moveDown(); else
                        this.moveBackward();
                    break;

            }
        }

        public override void KeyUp(KeyEventArgs e)
        {
                  if (e.KeyCode == Keys.Space) jestspacja = 0;
          }

        public override void MouseMove(MouseEventArgs e)
        {

            int x = e.X, y = e.Y;
            if (lpm == 0) return;
            // With both buttons down, vertical drag zooms instead of rotating: each upward move
            // steps obz down by 1, never below 1, and each downward move steps it up by 1.
            if (lpm == 1 && ppm == 1)
            {
                if (y < starey)
                {
                    starey = y;
                    obz = obz - 1;
                    if (obz < 1) obz = 1;
                }
                else if (y > starey)
                {
                    starey = y;
                    obz = obz + 1;
                }
                return;
            }
            // Each event turns by a fixed step whatever the distance: 3 degrees of yaw per
            // horizontal move, positive when moving left, and 1 degree of pitch per vertical move,
            // positive when moving up.
            if (x < starex)
            {
                starex = x;
                this.patrzX(3);
            }
            else if (x > starex)
            {
                starex = x;
                this.patrzX(-3);
            }
            if (y < starey)
            {
                starey = y;
                this.patrzY(1);
            }
            else if (y > starey)
            {
                starey = y;
                this.patrzY(-1);
            }
        }


        /// <summary>
        /// Only the button state is stored; starex and starey keep the last dragged position, so
        /// the first move after a press is compared with that.
        /// </summary>
        public override void MouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) lpm = 1;
            if (e.Button == MouseButtons.Right) ppm = 1;
        }

        public override void MouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left) lpm = 0;
            if (e.Button == MouseButtons.Right) ppm = 0;
        }
    }
}
