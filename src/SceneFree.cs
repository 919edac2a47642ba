using System;
using OpenTK;
namespace WindowsFormsApplication10
{
    /// <summary>
    /// Free camera. The model stays put and the eye moves: W and S along the view direction, A
    /// and D sideways, Space+W and Space+S up and down, and a left drag turns the view.
    /// </summary>
    public class SceneFree : SceneRotate
    {
        /// <summary>
        /// View angles in radians: kierunek about Y (3.14 looks down -Z, as SceneRotate does) and
        /// kierunekv up or down.
        /// </summary>
        public float kierunek = 3.14f;
        public float kierunekv = 0.0f;

        public SceneFree(string name) : base(name)
        {
            rname = "F." + name;
        }
        public override Vector3 getTarget()
        {
            return new Vector3(obx + (float)Math.Sin(kierunek) * 35 - aktwx,
            oby + (float)Math.Sin(kierunekv) * 20 + aktwy,
            obz + (float)Math.Cos(kierunek) * 35 + aktwz);
        }
        private Vector3 przod()
        {
            return Vector3.Normalize(getTarget() - getEye());
        }
        private Vector3 lewo()
        {
            return Vector3.Normalize(Vector3.Cross(getUp(), przod()));
        }
        /// <summary>
        /// Moves the eye, and the target with it, by o; each key moves it one unit.
        /// </summary>
        private void przesun(Vector3 o)
        {
            aktwx -= o.X;
            aktwy += o.Y;
            aktwz += o.Z;
        }
        public override void moveForward() { przesun(przod()); }
        public override void moveBackward() { przesun(-przod()); }
        public override void moveLeft() { przesun(lewo()); }
        public override void moveRight() { przesun(-lewo()); }
        public override void moveUp() { przesun(getUp()); }
        public override void moveDown() { przesun(-getUp()); }
        public override void patrzX(float f) { kierunek += f * (float)Math.PI / 180; }
        public override void patrzY(float f) { kierunekv += f * (float)Math.PI / 180; }
    }
}
