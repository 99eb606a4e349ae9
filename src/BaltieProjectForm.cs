/*
 * Runs a maze game on the Baltie form: after an intro screen, number keys load one of four maze
 * scenes and restart a stopwatch, arrow keys turn or move the Baltie figure, and reaching a given
 * model shows the elapsed time. Animation resets every Baltie in the space, runs
 * MainAnimationThread, then joins the animation threads and exits. MainAnimationThread relies on
 * baltie0, which InitializeBalties must set first. The constructor only prepares the sprite and
 * the window title.
 */
using SGP.Baltie;
using SGP.XSpace;
using SGP.XUtility;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace BaltieProject
{
public class BaltieProjectForm : BaltieForm
{
	  public BaltieProjectForm()
	  {
			InitializeInstance();
	  }
	  
	  [System.Diagnostics.DebuggerHidden]
	  public static void Main()
	  {
			Application.EnableVisualStyles();
			Application.DoEvents();
			Application.Run(new BaltieProjectForm());
	  }
	  
	  protected static readonly Random RandomGenerator = new Random();
	  	  
	  [System.Diagnostics.DebuggerHidden]
	  protected override void Animation(IXThread thisThread)
	  {
			InitializeBalties();

			// Every Baltie in the space starts at the origin facing direction 0, before any maze
			// scene is loaded.
			foreach (Baltie baltie in BaltieSpace.Balties)
			{
				 baltie.SetPosition(0, 0, 0);
				 baltie.Direction = 0;
			}
			
			// With a debugger attached, the game runs without handlers so exceptions reach the
			// debugger; otherwise abort exceptions end the game silently and any other exception
			// is shown in a dialog.
			if (Debugger.IsAttached)
			{
				 MainAnimationThread();
			}
			else
			try
			{
				 MainAnimationThread();
			}
			catch (System.Threading.ThreadAbortException )
			{
				 // Don't show thread abort exception
			}
			catch (XThreadAbortException)
			{
				 // Don't show thread abort exception
			}
			catch (System.Exception exception)
			{
				 new SGP.XRtlExceptionDialog().ShowDialog(exception);
			}
			
			// This runs after either branch, so the application exits once the animation threads
			// are joined, whether the game ended normally or by an exception.
			SGP.XSpace.XSpace.JoinAnimationThreads();
			
			Application.Exit();
	  }

	  private Baltie baltie0;
	  [System.Diagnostics.DebuggerHidden]
	  private void InitializeBalties() 
	  {
			// Caches the form's Baltie; MainAnimationThread uses this field throughout, so
			// Animation calls this before anything else.
			baltie0 = Baltie;
	  }

	  
	  [System.Diagnostics.DebuggerHidden]
	  private void InitializeInstance()
	  {
			PrepareBaltieSprite();
			Text = "BLUDIŠTĚ - SGP Baltie 4 C#";
	  }
	  
	  private void MainAnimationThread()
	  {
			Panel.TextArea2D.AddText("BLUDIŠTĚ", XFontUtility.CreateFont("Papyrus", 26.25f,
				FontStyle.Bold | FontStyle.Underline),
				Color.FromArgb(255, 255, 0), 500,100);
				
				Panel.TextArea2D.AddText("Bludiště 1 ------ Klavesa 1", 
				XFontUtility.CreateFont("Papyrus", 14.25f,
				FontStyle.Bold ), Color.FromArgb(0, 128, 0),500,300);
				
				Panel.TextArea2D.AddText("Bludiště 2 ------ Klavesa 2", 
				XFontUtility.CreateFont("Papyrus", 14.25f,
				FontStyle.Bold ), Color.FromArgb(255, 0 , 128), 500,400);
				
				Panel.TextArea2D.AddText("Bludiště 3 ------ Klavesa 3", 
				XFontUtility.CreateFont("Papyrus", 14.25f,
				FontStyle.Bold ), Color.FromArgb(128, 128, 255), 500,500);

				
				Panel.TextArea2D.AddText("Bludiště 4 ------ Klavesa 4", 
				XFontUtility.CreateFont("Papyrus", 14.25f,
				FontStyle.Bold ), Color.FromArgb(0, 255, 255), 500,600);
			
				Panel.TextArea2D.AddText("Hra se ovládá šipkama , učelem je dojit na počitač za co nejkatši dobu", 
				XFontUtility.CreateFont("Papyrus", 12f,
				FontStyle.Bold ), Color.FromArgb(0, 255,0), 400,800);
			
				
				Panel.TextArea2D.AddText("na začátku se vám zapnou stopky a na konci se vam stopnou", 
				XFontUtility.CreateFont("Papyrus", 12f,
				FontStyle.Bold ), Color.FromArgb(0, 255,0), 400,900);
				
				// The intro text stays until WaitForKey returns, then it is cleared so it does not
				// cover the maze.
				Panel.WaitForKey(12.0, false);
				Panel.TextArea2D.Clear();

				 
				baltie0.Sprite.Add(Panel.Viewport.Camera);
				
				baltie0.Show();
				baltie0.Speed = 9;

				
				
				// Each maze key starts the stopwatch again, so the time shown is that maze's.
				Panel.InputQueue.TimerTable.StopResetAndStartTimer();
				
			
			// Each pass handles one input. The key checks are separate ifs rather than else-if, so
			// several pressed keys can all act in one pass, in the order written here.
			for(;;)
			{
				Panel.InputQueue.WaitForInput();
				
				
				if (Panel.IsKeyPressed(Keys.NumPad1) || Panel.IsKeyPressed(Keys.D1))
				{
					 // The space is cleared before loading so the previous maze is not kept. Show
					 // is called again because finishing a maze hides Baltie.
					 BaltieSpace.Clear();
					 baltie0.Show();
					 BaltieSpace.LoadScene("bludiste.1.sgpsc");
					 Panel.InputQueue.TimerTable.StopResetAndStartTimer();
				}
				
				if (Panel.IsKeyPressed(Keys.NumPad2) || Panel.IsKeyPressed(Keys.D2))
				{
					 BaltieSpace.Clear();
					 baltie0.Show();
					 BaltieSpace.LoadScene("bludiste.2.sgpsc");
					 Panel.InputQueue.TimerTable.StopResetAndStartTimer();
				}
				
				if (Panel.IsKeyPressed(Keys.NumPad3) || Panel.IsKeyPressed(Keys.D3))
				{
					 BaltieSpace.Clear();
					 baltie0.Show();
					 BaltieSpace.LoadScene("bludiste.3.sgpsc");
					 Panel.InputQueue.TimerTable.StopResetAndStartTimer();
				}
				
				if (Panel.IsKeyPressed(Keys.NumPad4) || Panel.IsKeyPressed(Keys.D4))
				{
					 BaltieSpace.Clear();
					 baltie0.Show();
					 BaltieSpace.LoadScene("bludiste.4.sgpsc");
					 Panel.InputQueue.TimerTable.StopResetAndStartTimer();
				}
				
				if (Panel.IsKeyPressed(Keys.Up) )
				{
					// Baltie only steps forward when the model in front is SGP.57.sgpm; any other
					// field ahead blocks the move.
					if (baltie0.IsModelInFrontOfBaltie("SGP.57.sgpm"))
					{
					 baltie0.Go();
					}
				}
				
				if (Panel.IsKeyPressed(Keys.Right) )
				{
					 baltie0.TurnRight();
				}
				
				if (Panel.IsKeyPressed(Keys.Left) )
				{
					 baltie0.TurnLeft();
				}
				
				if (Panel.IsKeyPressed(Keys.Down) )
				{
					 // Down does not step backward; it makes two left turns instead.
					 baltie0.TurnLeft();
					 baltie0.TurnLeft();
				}
				
				// This runs after every input and after any move in the same pass, so the finish
				// triggers as soon as Baltie faces this model.
				if (baltie0.IsModelInFrontOfBaltie("SGP.74.sgpm"))
				{
					 BaltieSpace.Clear();
					
					 // Stops the stopwatch started with the maze; the shown value is tenths of a
					 // second, e.g. 12.345 s becomes Math.Round(123.45)/10 = 12.3.
					 Panel.InputQueue.TimerTable.PressTimer();
					 Panel.TextArea2D.AddText(Math.Round(Panel.
						InputQueue.TimerTable.GetTimeF()*10)/10,
						XFontUtility.CreateFont("Arial Black", 24.0f,
						FontStyle.Bold | FontStyle.Underline), Color.FromArgb(241,236, 14),
						Color.FromArgb(0, 0, 0), 0.5f, 0.5f, true,
						Microsoft.DirectX.Direct3D.DrawTextFormat.Center |
						Microsoft.DirectX.Direct3D.DrawTextFormat.VerticalCenter);
					 
					 
					 // The time stays on screen until WaitForKey returns. Baltie is then hidden
					 // until a number key loads a maze again.
					 Panel.WaitForKey(5.0, false);
					 Panel.TextArea2D.Clear();
					 
					 baltie0.Hide();
				}
				
				// Pressing K asks the application to exit; no other key in this loop does.
				if (Panel.IsKeyPressed(Keys.K)) 
				{
					 Application.Exit();
				}
			}
	  }
}
}
