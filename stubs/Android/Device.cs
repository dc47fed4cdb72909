// Stand-in for the Android host: the device that runs the app. It keeps the activity stack and
// the open dialogs, runs all app code on one UI thread (with a SynchronizationContext, as the main
// looper), prints the current screen as text after each change and takes a user's commands, one a
// line, from standard input. Tests drive the same device through its public methods.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
	public sealed class Device : IDisposable
	{
		const string Commands = "commands: tap ADDR | type ADDR TEXT | select ADDR POS | click ROWADDR | expand GROUPADDR | press BUTTON | back | start ACTIVITY | wait MS | screen | quit";

		readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
		readonly Thread thread;
		readonly TextWriter output;
		readonly List<Activity> activities = new List<Activity>();
		readonly List<Dialog> dialogs = new List<Dialog>();
		readonly List<string> newToasts = new List<string>();
		readonly TaskCompletionSource<int> exit = new TaskCompletionSource<int>();
		string lastScreen;
		bool started;

		public Device(Assembly app, TextWriter output = null)
		{
			App = app;
			Resources = new ResourceTable(app);
			this.output = output;
			thread = new Thread(Loop) { IsBackground = true, Name = "main" };
			thread.Start();
		}

		public Assembly App { get; }
		public ResourceTable Resources { get; }
		/// <summary>The exception that escaped the app's code and ended it, as on Android.</summary>
		public Exception Crash { get; private set; }
		/// <summary>Every toast shown so far, oldest first.</summary>
		public List<string> Toasts { get; } = new List<string>();
		public Activity Top => Run(() => activities.LastOrDefault());
		public List<Activity> Activities => Run(() => activities.ToList());
		public List<Dialog> Dialogs => Run(() => dialogs.ToList());

		public static int Main(string[] args, Assembly app)
		{
			Console.OutputEncoding = Encoding.UTF8;
			var intent = new Intent();
			for (int i = 0; i + 1 < args.Length; i++)
			{
				if (args[i] != "--extra") continue;
				var pair = args[++i].Split(new[] { '=' }, 2);
				intent.PutExtra(pair[0], pair.Length > 1 ? pair[1] : "");
			}
			using (var device = new Device(app, Console.Out))
			{
				Console.WriteLine(Commands);
				device.Launch(intent.Extras != null ? intent : null);
				new Thread(() => device.ReadCommands(Console.In)) { IsBackground = true }.Start();
				return device.exit.Task.Result;
			}
		}

		void ReadCommands(TextReader input)
		{
			string line;
			while ((line = input.ReadLine()) != null)
			{
				var command = line.Trim();
				var words = command.Split(new[] { ' ' }, 2);
				if (words[0] == "wait" && words.Length > 1 && int.TryParse(words[1], out var ms)) Thread.Sleep(ms);
				else if (words[0] == "quit") break;
				else if (command.Length > 0) Post(() => Command(command));
			}
			Post(() => exit.TrySetResult(0));
		}

		void Command(string line)
		{
			var words = line.Split(new[] { ' ' }, 3);
			string arg(int i) => words.Length > i ? words[i] : throw new ArgumentException("missing argument");
			try
			{
				switch (words[0])
				{
					case "tap": Tap(Find(arg(1))); break;
					case "type": Type((TextView)Find(arg(1)), words.Length > 2 ? words[2] : ""); break;
					case "select": Select((Spinner)Find(arg(1)), int.Parse(arg(2))); break;
					case "click":
						var row = Find(arg(1));
						ClickRow((ListView)row.Parent, ((ViewGroup)row.Parent).children.IndexOf(row));
						break;
					case "expand":
						var group = Find(arg(1));
						var list = (ExpandableListView)group.Parent;
						Expand(list, list.rows[list.children.IndexOf(group)].Group);
						break;
					case "press": Press(line.Substring(6)); break;
					case "back": Back(); break;
					case "start": Start(arg(1)); break;
					case "screen": lastScreen = null; break;
					default: output.WriteLine(Commands); break;
				}
			}
			catch (Exception e) when (e is ArgumentException || e is InvalidCastException || e is NullReferenceException || e is FormatException)
			{
				output.WriteLine("? " + line + ": " + e.Message);
			}
		}

		void Loop()
		{
			SynchronizationContext.SetSynchronizationContext(new UiContext(this));
			foreach (var action in queue.GetConsumingEnumerable())
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					// Unlike Android, where an uncaught exception on the main thread kills the
					// app's process, here only the UI loop stops: queued and later posted actions
					// are dropped, and Main returns exit code 1.
					Crash = e;
					output?.WriteLine("FATAL EXCEPTION: main" + Environment.NewLine + e);
					queue.CompleteAdding();
					exit.TrySetResult(1);
					return;
				}
				if (queue.Count == 0) Idle();
			}
		}

		void Idle()
		{
			if (output == null) return;
			var screen = Screen();
			if (screen != lastScreen) output.Write(screen);
			lastScreen = screen;
			// A toast appears only on the next printed screen and is then dropped, whatever its
			// length, while on Android it stays on screen for its short or long duration.
			newToasts.Clear();
			if (started && activities.Count == 0)
			{
				output.WriteLine("(the app has closed)");
				exit.TrySetResult(0);
			}
		}

		public void Post(Action action)
		{
			try
			{
				queue.Add(action);
			}
			catch (InvalidOperationException)
			{
				// The app has ended: nothing runs any more.
			}
		}

		internal void RunOnUiThread(Action action)
		{
			if (Thread.CurrentThread == thread) action();
			else Post(action);
		}

		/// <summary>Runs f on the UI thread and gives back its result (for looking at the app).</summary>
		public T Run<T>(Func<T> f)
		{
			if (Thread.CurrentThread == thread) return f();
			if (Crash != null) throw new InvalidOperationException("The app has crashed", Crash);
			var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
			Post(() =>
			{
				try { done.SetResult(f()); }
				catch (Exception e) { done.SetException(e); }
			});
			if (!done.Task.Wait(TimeSpan.FromSeconds(30))) throw new TimeoutException("The UI thread did not answer");
			return done.Task.GetAwaiter().GetResult();
		}

		/// <summary>A user's action: runs on the UI thread; what escapes it ends the app.</summary>
		void Act(Action action)
		{
			if (Thread.CurrentThread == thread)
			{
				action();
				return;
			}
			if (Crash != null) throw new InvalidOperationException("The app has crashed", Crash);
			var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
			Post(() =>
			{
				try { action(); done.SetResult(true); }
				catch (Exception e) { done.SetException(e); throw; }
			});
			done.Task.Wait(TimeSpan.FromSeconds(30));
			done.Task.GetAwaiter().GetResult();
		}

		/// <summary>Waits until the condition, checked on the UI thread, holds.</summary>
		public void WaitUntil(Func<bool> condition, int timeoutMs = 20000)
		{
			var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
			while (!Run(condition))
			{
				if (DateTime.UtcNow > end) throw new TimeoutException("Condition not met; screen:" + Environment.NewLine + Run(Screen));
				Thread.Sleep(20);
			}
		}

		/// <summary>Starts the activity marked MainLauncher, with the launch intent's extras.</summary>
		public void Launch(Intent intent = null)
		{
			var main = App.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			StartActivity(main, intent, null, -1);
		}

		/// <summary>Starts an activity by class name, as "am start" does on a device.</summary>
		public void Start(string className)
		{
			// This finds the activity by its simple or full type name alone, while "am start" on a
			// device takes a component name made of package and class.
			var type = App.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && (t.Name == className || t.FullName == className));
			if (type == null) throw new ArgumentException("No activity " + className);
			StartActivity(type, null, null, -1);
		}

		internal void StartActivity(Type type, Intent intent, Activity caller, int requestCode)
		{
			Post(() =>
			{
				started = true;
				var activity = (Activity)Activator.CreateInstance(type);
				activities.Add(activity);
				activity.Create(this, intent, caller, requestCode);
			});
		}

		internal void Finished(Activity activity)
		{
			activities.Remove(activity);
			dialogs.RemoveAll(d => d.Context == activity);
		}

		internal void ShowDialog(Dialog dialog) { dialogs.Add(dialog); }

		internal void DismissDialog(Dialog dialog) { dialogs.Remove(dialog); }

		internal void ShowToast(string text)
		{
			Toasts.Add(text);
			newToasts.Add(text);
		}

		public void Tap(View view) { Act(() => view.PerformClick()); }

		public void Type(TextView view, string text) { Act(() => view.Text = text); }

		public void Select(Spinner spinner, int position) { Act(() => spinner.SetSelection(position)); }

		public void ClickRow(ListView list, int position) { Act(() => list.PerformItemClick(position)); }

		/// <summary>Expands a group of the list, or collapses it when it is open.</summary>
		public void Expand(ExpandableListView list, int group)
		{
			Act(() =>
			{
				if (!list.CollapseGroup(group)) list.ExpandGroup(group);
			});
		}

		/// <summary>Presses the button with this text on the dialog on top.</summary>
		public void Press(string button)
		{
			Act(() =>
			{
				if (dialogs.Count == 0 || !dialogs.Last().Press(button)) throw new ArgumentException("No dialog button " + button);
			});
		}

		/// <summary>Back: closes a cancelable dialog, else goes to the activity on top.</summary>
		public void Back()
		{
			Act(() =>
			{
				if (dialogs.Count > 0)
				{
					if (dialogs.Last().Cancelable) dialogs.Last().Dismiss();
				}
				else
				{
					activities.LastOrDefault()?.OnBackPressed();
				}
			});
		}

		/// <summary>The view at an address as the screen prints it ("0.2.1"; "d0.1" in dialog 0).</summary>
		public View Find(string address)
		{
			return Run(() =>
			{
				var steps = address.Split('.');
				View view;
				if (steps[0].StartsWith("d")) view = dialogs.ElementAtOrDefault(int.Parse(steps[0].Substring(1)))?.Content;
				else view = steps[0] == "0" ? activities.LastOrDefault()?.ContentView : null;
				foreach (var step in steps.Skip(1))
				{
					view = view?.Children.ElementAtOrDefault(int.Parse(step));
				}
				return view ?? throw new ArgumentException("No view at " + address);
			});
		}

		/// <summary>The screen as text: the activity on top, its views, dialogs and new toasts.</summary>
		public string Screen()
		{
			return Run(() =>
			{
				var text = new StringBuilder();
				var top = activities.LastOrDefault();
				text.AppendLine("== " + (top == null ? "(no activity)" : top.GetType().Name) + " ==");
				if (top?.ContentView != null) Print(text, top.ContentView, "0", 0, "");
				for (int i = 0; i < dialogs.Count; i++)
				{
					text.AppendLine("-- dialog d" + i + ": " + dialogs[i].Describe());
					if (dialogs[i].Content != null) Print(text, dialogs[i].Content, "d" + i, 1, "");
				}
				foreach (var toast in newToasts) text.AppendLine("-- toast: " + toast);
				return text.ToString();
			});
		}

		void Print(StringBuilder text, View view, string address, int depth, string note)
		{
			var id = Resources.IdName(view.Id);
			text.Append(address.PadRight(12)).Append(new string(' ', depth * 2)).Append(view.GetType().Name)
				.Append(id != null ? " #" + id : "").Append(note);
			var state = view.Describe();
			text.AppendLine(state.Length > 0 ? " " + state : "");
			var children = view.Children.ToList();
			for (int i = 0; i < children.Count; i++)
			{
				var childNote = "";
				if (view is ListView) childNote = " (row " + i + ")";
				if (view is ExpandableListView list)
				{
					var row = list.rows[i];
					childNote = row.Child < 0 ? " (group " + row.Group + (list.IsGroupExpanded(row.Group) ? ", expanded)" : ")") : " (child " + row.Group + "." + row.Child + ")";
				}
				Print(text, children[i], address + "." + i, depth + 1, childNote);
			}
		}

		public void Dispose()
		{
			queue.CompleteAdding();
			thread.Join(TimeSpan.FromSeconds(5));
		}

		sealed class UiContext : SynchronizationContext
		{
			readonly Device device;

			public UiContext(Device device) { this.device = device; }

			public override void Post(SendOrPostCallback d, object state) { device.Post(() => d(state)); }

			public override void Send(SendOrPostCallback d, object state) { device.Act(() => d(state)); }

			public override SynchronizationContext CreateCopy() { return this; }
		}
	}
}
