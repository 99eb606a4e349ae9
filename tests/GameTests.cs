/*
 * Derives from the game form and drives it as a user would. The constructor shows the form, which
 * starts the animation thread. Press feeds keys through ProcessCmdKey into the panel's input
 * queue, and Until pumps the message loop while polling state that the animation thread changes.
 * Each maze test writes its scene file into the working directory before pressing that maze's key.
 */
using BaltieProject;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class GameTests : BaltieProjectForm
{
	  public GameTests()
	  {
			Show();
	  }

	  void Press(params Keys[] keys)
	  {
			Message message = new Message();
			// The message stays empty, because only keyData reaches the input queue.
			foreach (Keys key in keys) ProcessCmdKey(ref message, key);
	  }

	  static void Until(Func<bool> condition)
	  {
			Stopwatch watch = Stopwatch.StartNew();
			// Polls every 10 ms for at most 10 seconds; DoEvents lets the panel's repaint timer
			// and cross-thread Invoke calls run meanwhile.
			while (!condition() && watch.ElapsedMilliseconds < 10000)
			{
				 Application.DoEvents();
				 Thread.Sleep(10);
			}
			// Re-checks the condition, so a timeout fails the test instead of passing silently.
			Assert.True(condition());
	  }

	  [Fact]
	  public void StartScreenShowsTheMenuUntilAKey()
	  {
			var texts = Panel.TextArea2D.Texts;
			// Seven texts make up the start menu, which must vanish after any key.
			Until(() => texts.Count == 7);
			Assert.Equal(("Bludiště 2 ------ Klavesa 2", 500f, 400f, Color.FromArgb(255, 0, 128)), (texts[2].Text, texts[2].X, texts[2].Y, texts[2].Color));
			Press(Keys.Left);
			Until(() => texts.Count == 0);
	  }

	  [Fact]
	  public void MissingSceneOpensTheExceptionDialog()
	  {
			File.Delete("bludiste.3.sgpsc");
			Press(Keys.NumPad3);
			Form dialog = null;
			Until(() => (dialog = Application.OpenForms.OfType<SGP.XRtlExceptionDialog>().FirstOrDefault()) != null);
			// The dialog belongs to another thread, so its text box is read and the dialog closed
			// through Invoke.
			Assert.Contains("bludiste.3.sgpsc", (string)dialog.Invoke(new Func<string>(() => dialog.Controls[0].Text)));
			dialog.Invoke(new Action(dialog.Close));
			Until(() => IsDisposed);
	  }

	  [Fact]
	  public void MazeKeyLoadsItsSceneAndAnotherReplacesIt()
	  {
			File.WriteAllText("bludiste.1.sgpsc", "SGP.57.sgpm 0 -1 0");
			File.WriteAllText("bludiste.2.sgpsc", "SGP.1.sgpm 1 0 0\nSGP.1.sgpm 2 0 0\n");
			Press(Keys.NumPad1, Keys.Up);
			Until(() => Baltie.Y == -1);
			Press(Keys.NumPad2);
			Until(() => BaltieSpace.Models.Count == 2);
			// Maze 2 resets Baltie to the origin, visible and facing Direction 0, which is up
			// because StepY[0] is -1.
			Assert.Equal((0, 0, 0, true), (Baltie.X, Baltie.Y, Baltie.Direction, Baltie.Visible));
	  }

	  [Fact]
	  public void ArrowsTurnAndStepOntoThePathOnly()
	  {
			File.WriteAllText("bludiste.1.sgpsc", "SGP.57.sgpm 0 -1 0\nSGP.1.sgpm 0 -2 0\nSGP.57.sgpm 1 -1 0");
			// Up steps, Up is blocked by the wall, then Right, Left, Down and Left face east for the last Up.
			Press(Keys.NumPad1, Keys.Up, Keys.Up, Keys.Right, Keys.Left, Keys.Down, Keys.Left, Keys.Up);
			Until(() => Baltie.X == 1);
			// Direction 1 is east, since StepX[1] is 1, so the last Up moves Baltie from (0,-1) to
			// (1,-1).
			Assert.Equal((1, -1, 1), (Baltie.X, Baltie.Y, Baltie.Direction));
	  }

	  [Fact]
	  public void GoalStopsTheWatchAndShowsTheTimeInTenths()
	  {
			File.WriteAllText("bludiste.1.sgpsc", "SGP.57.sgpm 0 -1 0\nSGP.74.sgpm 0 -2 0");
			Press(Keys.NumPad1);
			// Waiting 500 ms before reaching the goal guarantees the measured time exceeds 0.3 s.
			Thread.Sleep(500);
			Press(Keys.Up);
			var texts = Panel.TextArea2D.Texts;
			Until(() => texts.Count == 1);
			float time = Panel.InputQueue.TimerTable.GetTimeF();
			Assert.True(time > 0.3 && !Panel.InputQueue.TimerTable.IsRunning);
			// The time is shown rounded to tenths, at relative Y 0.5 and centred vertically.
			Assert.Equal(((Math.Round(time * 10) / 10).ToString(), 0.5f, StringAlignment.Center), (texts[0].Text, texts[0].Y, texts[0].Format.LineAlignment));
			Assert.Empty(BaltieSpace.Models);
			Press(Keys.Left);
			Until(() => texts.Count == 0 && !Baltie.Visible);
			Press(Keys.D1, Keys.Up);
			// D1 also starts maze 1, so a restarted watch reports less time than the previous run.
			Until(() => texts.Count == 1 && Panel.InputQueue.TimerTable.GetTimeF() < time);
	  }
}
