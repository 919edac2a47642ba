/*
 * Drives Scene objects only through their keyboard and mouse handlers, fed with hand-built
 * WinForms event args, then checks the resulting eye, target and angle values. Two helpers build a
 * full key press and a left-button drag, and each test makes a fresh scene so no state carries
 * over.
 */
using System.Windows.Forms;
using OpenTK;
using Xunit;

namespace WindowsFormsApplication10.Tests
{
    public class SceneTests
    {
        static void Klawisz(Scene scena, Keys klawisz)
        {
            // Releasing the key straight after pressing it keeps one press per call. The Space
            // test instead calls only KeyDown so Space stays down while W and S are pressed.
            scena.KeyDown(new KeyEventArgs(klawisz));
            scena.KeyUp(new KeyEventArgs(klawisz));
        }
        static void Przeciagnij(Scene scena)
        {
            scena.MouseDown(new MouseEventArgs(MouseButtons.Left, 1, 100, 100, 0));
            // The moves go to 100, 90 and 80 on both axes, so the drag shifts the pointer 20
            // pixels diagonally.
            for (int xy = 100; xy >= 80; xy -= 10)
                scena.MouseMove(new MouseEventArgs(MouseButtons.Left, 0, xy, xy, 0));
            scena.MouseUp(new MouseEventArgs(MouseButtons.Left, 1, 80, 80, 0));
        }

        [Fact]
        public void FreeSceneMovesTheEye()
        {
            SceneFree scena = new SceneFree("Free1");
            Vector3 oko = scena.getEye(), cel = scena.getTarget();
            Vector3 przod = Vector3.Normalize(cel - oko);

            Klawisz(scena, Keys.W);
            // The displacement projected onto the unit forward vector must be 1, so W steps the
            // eye one unit along the view line.
            Assert.Equal(1, Vector3.Dot(scena.getEye() - oko, przod), 3);
            Klawisz(scena, Keys.S);
            Assert.Equal(0, (scena.getEye() - oko).Length, 3);
            Klawisz(scena, Keys.A);
            Vector3 wLewo = scena.getEye() - oko;
            Assert.Equal(-1, wLewo.X, 3);
            Assert.Equal(0, Vector3.Dot(wLewo, przod), 3);
            Klawisz(scena, Keys.D);
            Klawisz(scena, Keys.D);
            // After one A step left, two D presses must end exactly one step right of the start.
            Assert.Equal(-wLewo, scena.getEye() - oko);
            Assert.Equal("F.Free1", scena.LongName);
        }

        [Fact]
        public void FreeSceneSpaceMovesUpAndDown()
        {
            SceneFree scena = new SceneFree("Free1");
            float y = scena.getEye().Y;

            scena.KeyDown(new KeyEventArgs(Keys.Space));
            Klawisz(scena, Keys.W);
            // While Space is down, W must raise Y by 1, and the two S presses must end it 1 below
            // the start.
            Assert.Equal(y + 1, scena.getEye().Y);
            Klawisz(scena, Keys.S);
            Klawisz(scena, Keys.S);
            Assert.Equal(y - 1, scena.getEye().Y);
        }

        [Fact]
        public void DragTurnsTheViewInFreeAndTheModelInRotate()
        {
            SceneFree wolna = new SceneFree("Free1");
            Vector3 oko = wolna.getEye(), cel = wolna.getTarget();
            Przeciagnij(wolna);
            Assert.Equal(oko, wolna.getEye());
            Assert.NotEqual(cel, wolna.getTarget());
            // Free dragging turns only the target and leaves both angle fields at zero, while
            // Rotate must change them and keep its target.
            Assert.Equal(new float[] { 0, 0 }, new[] { wolna.kato, wolna.katov });

            SceneRotate obrot = new SceneRotate("Rotate1");
            cel = obrot.getTarget();
            Przeciagnij(obrot);
            Assert.Equal(cel, obrot.getTarget());
            Assert.NotEqual(new float[] { 0, 0 }, new[] { obrot.kato, obrot.katov });
        }
    }
}
