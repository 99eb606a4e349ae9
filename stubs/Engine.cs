// A plain stand-in for the engine library (SGP.*) and DirectX's DrawTextFormat, with the members that
// src/BaltieProjectForm.cs calls: no 3D renderer, it draws the space from above, a cell a model.
using SGP.XSpace;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;

namespace SGP.Baltie
{
public class BaltieForm : Form
{
	  protected BaltieSpace BaltieSpace = new BaltieSpace();
	  protected Panel Panel = new Panel();
	  protected Baltie Baltie;

	  public BaltieForm()
	  {
			Panel.Space = BaltieSpace;
			Controls.Add(Panel);
			ClientSize = new Size(1200, 960);
	  }

	  protected void PrepareBaltieSprite()
	  {
			Baltie = new Baltie { Space = BaltieSpace };
			BaltieSpace.Balties.Add(Baltie);
	  }

	  protected virtual void Animation(IXThread thisThread)
	  {
	  }

	  // The form uses no member of its IXThread.
	  protected override void OnShown(EventArgs e)
	  {
			base.OnShown(e);
			new Thread(() => Animation(null)) { IsBackground = true }.Start();
	  }

	  // Under Mono the arrow keys never reach KeyDown, so every key is taken here.
	  protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
	  {
			Panel.InputQueue.Add(keyData);
			return true;
	  }
}

public class Baltie
{
	  static readonly int[] StepX = { 0, 1, 0, -1 }, StepY = { -1, 0, 1, 0 };
	  internal BaltieSpace Space;
	  internal int X, Y, Z;
	  internal bool Visible;
	  public int Direction;
	  public int Speed;
	  public List<object> Sprite = new List<object>();

	  public void SetPosition(int x, int y, int z)
	  {
			X = x;
			Y = y;
			Z = z;
	  }

	  public void TurnLeft()
	  {
			Direction = (Direction + 3) % 4;
	  }

	  public void TurnRight()
	  {
			Direction = (Direction + 1) % 4;
	  }

	  public void Go()
	  {
			SetPosition(X + StepX[Direction], Y + StepY[Direction], Z);
	  }

	  public void Show()
	  {
			Visible = true;
	  }

	  public void Hide()
	  {
			Visible = false;
	  }

	  public bool IsModelInFrontOfBaltie(string name)
	  {
			return Space.Models.Exists(model => model.Name == name && model.Z == Z
				&& model.X == X + StepX[Direction] && model.Y == Y + StepY[Direction]);
	  }
}

public class BaltieSpace
{
	  public List<Baltie> Balties = new List<Baltie>();
	  internal readonly List<(string Name, int X, int Y, int Z)> Models = new List<(string, int, int, int)>();

	  public void Clear()
	  {
			lock (Models) Models.Clear();
			foreach (Baltie baltie in Balties)
			{
				 baltie.Hide();
				 baltie.SetPosition(0, 0, 0);
				 baltie.Direction = 0;
			}
	  }

	  public void LoadScene(string fileName)
	  {
			foreach (string line in File.ReadAllLines(fileName))
			{
				 string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				 if (parts.Length > 0) lock (Models) Models.Add((parts[0], int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3])));
			}
	  }
}

public class Panel : Control
{
	  const int CellSize = 40;
	  internal BaltieSpace Space;
	  public TextArea2D TextArea2D = new TextArea2D();
	  public InputQueue InputQueue = new InputQueue();
	  public Viewport Viewport = new Viewport();

	  public Panel()
	  {
			Dock = DockStyle.Fill;
			BackColor = Color.Black;
			DoubleBuffered = true;
			new System.Windows.Forms.Timer { Interval = 50, Enabled = true }.Tick += delegate { Invalidate(); };
	  }

	  public void WaitForKey(double seconds, bool remove)
	  {
			InputQueue.Wait((int)(seconds * 1000), remove);
	  }

	  public bool IsKeyPressed(Keys key)
	  {
			return InputQueue.Last == key;
	  }

	  protected override void OnPaint(PaintEventArgs e)
	  {
			int left = Width / 2 - CellSize / 2, top = Height / 2 - CellSize / 2;
			lock (Space.Models) foreach (var model in Space.Models)
			{
				 e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(model.Name.GetHashCode() | unchecked((int)0xFF808080))),
					left + model.X * CellSize, top + model.Y * CellSize, CellSize, CellSize);
			}
			foreach (Baltie baltie in Space.Balties)
			{
				 if (baltie.Visible)
				 {
					  e.Graphics.FillPie(Brushes.Red, left + baltie.X * CellSize, top + baltie.Y * CellSize, CellSize, CellSize,
						baltie.Direction * 90 - 135, 90);
				 }
			}
			lock (TextArea2D.Texts) foreach (var text in TextArea2D.Texts)
			{
				 e.Graphics.DrawString(text.Text, text.Font, new SolidBrush(text.Color),
					text.Relative ? text.X * Width : text.X, text.Relative ? text.Y * Height : text.Y, text.Format);
			}
	  }
}

public class TextArea2D
{
	  internal readonly List<(string Text, Font Font, Color Color, float X, float Y, bool Relative, StringFormat Format)> Texts
			= new List<(string, Font, Color, float, float, bool, StringFormat)>();

	  public void AddText(string text, Font font, Color color, int x, int y)
	  {
			AddText(text, font, color, color, x, y, false, 0);
	  }

	  public void AddText(object value, Font font, Color color, Color backColor, float x, float y, bool relative,
			DrawTextFormat format)
	  {
			StringFormat alignment = new StringFormat
			{
				 Alignment = format.HasFlag(DrawTextFormat.Center) ? StringAlignment.Center : StringAlignment.Near,
				 LineAlignment = format.HasFlag(DrawTextFormat.VerticalCenter) ? StringAlignment.Center : StringAlignment.Near
			};
			lock (Texts) Texts.Add((value.ToString(), font, color, x, y, relative, alignment));
	  }

	  public void Clear()
	  {
			lock (Texts) Texts.Clear();
	  }
}

public class InputQueue
{
	  readonly Queue<Keys> keys = new Queue<Keys>();
	  internal Keys Last;
	  public TimerTable TimerTable = new TimerTable();

	  internal void Add(Keys key)
	  {
			lock (keys)
			{
				 keys.Enqueue(key);
				 Monitor.PulseAll(keys);
			}
	  }

	  internal void Wait(int milliseconds, bool remove)
	  {
			lock (keys)
			{
				 if (keys.Count == 0) Monitor.Wait(keys, milliseconds);
				 if (remove && keys.Count > 0) Last = keys.Dequeue();
			}
	  }

	  public void WaitForInput()
	  {
			Wait(Timeout.Infinite, true);
	  }
}

public class TimerTable : Stopwatch
{
	  public void StopResetAndStartTimer()
	  {
			Restart();
	  }

	  public void PressTimer()
	  {
			Stop();
	  }

	  public float GetTimeF()
	  {
			return (float)Elapsed.TotalSeconds;
	  }
}

public class Viewport
{
	  public object Camera = new object();
}
}

namespace SGP.XSpace
{
public interface IXThread
{
}

public class XThreadAbortException : Exception
{
}

public class XSpace
{
	  // The caller's is the only animation thread.
	  public static void JoinAnimationThreads()
	  {
	  }
}
}

namespace SGP.XUtility
{
public class XFontUtility
{
	  public static Font CreateFont(string name, float size, FontStyle style)
	  {
			return new Font(name, size, style);
	  }
}
}

namespace SGP
{
public class XRtlExceptionDialog : Form
{
	  public void ShowDialog(Exception exception)
	  {
			Controls.Add(new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, Text = exception.ToString() });
			ShowDialog();
	  }
}
}

namespace Microsoft.DirectX.Direct3D
{
/// <summary>
/// DirectX's DrawTextFormat has more members, such as Right and Bottom. This stub keeps only these
/// two, with the same values.
/// </summary>
[Flags]
public enum DrawTextFormat
{
	  Center = 1,
	  VerticalCenter = 4
}
}
