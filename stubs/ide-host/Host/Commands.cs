// Stands in for the IDE's commands and command bars (menus), see HostProxy.cs.
using System;
using System.Collections;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.CommandBars;

namespace IdeHost
{
	/// <summary>The host's named commands: the add-in's commands are added here.</summary>
	public class CommandsStandIn : CollectionStandIn
	{
		private Host host;

		public CommandsStandIn(Host _host)
		{
			host = _host;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(Commands), typeof(Commands2) }; }
		}

		protected override string NameOf(object item)
		{
			return ((CommandStandIn)item).Name;
		}

		/// <summary>The command of that full name; a missing one throws, as in the host.</summary>
		public object Item(object index, int ID)
		{
			return Item(index);
		}

		public object AddNamedCommand2(object AddInInstance, string Name, string ButtonText, string Tooltip, bool MSOButton,
			object Bitmap, ref object[] ContextUIGUIDs, int vsCommandStatusValue, int CommandStyleFlags, vsCommandControlType ControlType)
		{
			AddInStandIn addIn = (AddInStandIn)AddInInstance;
			CommandStandIn command = new CommandStandIn(this, addIn.ProgID + "." + Name, ButtonText, Tooltip);
			items.Add(command);
			return command;
		}

		/// <summary>Adds a menu of that name as a popup into the parent bar at the position.</summary>
		public object AddCommandBar(string Name, vsCommandBarType Type, object CommandBarParent, int Position)
		{
			CommandBarStandIn parent = (CommandBarStandIn)CommandBarParent;
			CommandBarPopupStandIn popup = new CommandBarPopupStandIn(host, Name);
			parent.ControlsStandIn.Insert(popup, Position);
			host.CommandBars.List.Add(popup.Bar);
			return popup.Bar;
		}

		public void RemoveCommandBar(object CommandBar)
		{
			host.RemoveCommandBar((CommandBarStandIn)CommandBar);
		}

		internal void Remove(CommandStandIn command)
		{
			items.Remove(command);
			host.RemoveControlsOf(command);
		}
	}

	/// <summary>A named command; its controls are its entries in menus.</summary>
	public class CommandStandIn : StandIn
	{
		private CommandsStandIn commands;
		private string name;
		public string ButtonText;
		public string Tooltip;

		public CommandStandIn(CommandsStandIn _commands, string _name, string buttonText, string tooltip)
		{
			commands = _commands;
			name = _name;
			ButtonText = buttonText;
			Tooltip = tooltip;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(Command) }; }
		}

		public string Name
		{
			get { return name; }
		}

		public void Delete()
		{
			commands.Remove(this);
		}

		/// <summary>Adds an entry for the command to the bar at the (1-based) position.</summary>
		public object AddControl(object Owner, int Position)
		{
			CommandBarStandIn bar = (CommandBarStandIn)Owner;
			CommandBarControlStandIn control = new CommandBarControlStandIn(ButtonText);
			control.Command = this;
			bar.ControlsStandIn.Insert(control, Position);
			return control;
		}
	}

	/// <summary>All command bars of the host: the menu bar, the context menus and added menus.</summary>
	public class CommandBarsStandIn : CollectionStandIn
	{
		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(CommandBars) }; }
		}

		protected override string NameOf(object item)
		{
			return ((CommandBarStandIn)item).Name;
		}

		public object get_Item(object Index)
		{
			return Item(Index);
		}
	}

	public class CommandBarStandIn : StandIn
	{
		private string name;
		private CommandBarControlsStandIn controls;
		/// <summary>The popup showing this bar, for a menu added into another bar.</summary>
		public CommandBarPopupStandIn Popup;

		public CommandBarStandIn(Host host, string _name)
		{
			name = _name;
			controls = new CommandBarControlsStandIn(host, this);
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(CommandBar) }; }
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public object Controls
		{
			get { return controls; }
		}

		public CommandBarControlsStandIn ControlsStandIn
		{
			get { return controls; }
		}
	}

	public class CommandBarControlsStandIn : CollectionStandIn
	{
		private Host host;
		private CommandBarStandIn bar;

		public CommandBarControlsStandIn(Host _host, CommandBarStandIn _bar)
		{
			host = _host;
			bar = _bar;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(CommandBarControls) }; }
		}

		protected override string NameOf(object item)
		{
			return ((CommandBarControlStandIn)item).Caption;
		}

		public object get_Item(object Index)
		{
			return Item(Index);
		}

		/// <summary>Inserts at the 1-based position, or at the end for a position past it.</summary>
		internal void Insert(CommandBarControlStandIn control, int position)
		{
			control.Parent = this;
			if (position >= 1 && position <= items.Count)
				items.Insert(position - 1, control);
			else
				items.Add(control);
		}

		/// <summary>Adds a control of the type (a popup for msoControlPopup) before the position.</summary>
		public object Add(object Type, object Id, object Parameter, object Before, object Temporary)
		{
			CommandBarControlStandIn control;
			if (Type is MsoControlType && (MsoControlType)Type == MsoControlType.msoControlPopup)
			{
				CommandBarPopupStandIn popup = new CommandBarPopupStandIn(host, "");
				host.CommandBars.List.Add(popup.Bar);
				control = popup;
			}
			else
			{
				control = new CommandBarControlStandIn("");
			}
			Insert(control, Before is int ? (int)Before : -1);
			return control;
		}

		internal void Remove(CommandBarControlStandIn control)
		{
			items.Remove(control);
		}
	}

	/// <summary>An entry of a command bar: a command's button or a popup.</summary>
	public class CommandBarControlStandIn : StandIn
	{
		private string caption;
		private bool beginGroup;
		private bool visible = true;
		public CommandStandIn Command;
		public CommandBarControlsStandIn Parent;

		public CommandBarControlStandIn(string _caption)
		{
			caption = _caption;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(CommandBarControl), typeof(CommandBarButton) }; }
		}

		public string Caption
		{
			get { return caption; }
			set { caption = value; }
		}

		public bool BeginGroup
		{
			get { return beginGroup; }
			set { beginGroup = value; }
		}

		public bool Visible
		{
			get { return visible; }
			set { visible = value; }
		}

		public void Delete(object Temporary)
		{
			if (Parent != null)
				Parent.Remove(this);
		}
	}

	/// <summary>A popup entry (a menu); its CommandBar holds its entries.</summary>
	public class CommandBarPopupStandIn : CommandBarControlStandIn
	{
		private CommandBarStandIn bar;

		public CommandBarPopupStandIn(Host host, string name) : base(name)
		{
			bar = new CommandBarStandIn(host, name);
			bar.Popup = this;
		}

		public override Type[] Interfaces
		{
			get { return new Type[] { typeof(CommandBarPopup), typeof(CommandBarControl) }; }
		}

		public CommandBarStandIn Bar
		{
			get { return bar; }
		}

		public object CommandBar
		{
			get { return bar; }
		}
	}
}
