// Stands in for the IDE that hosts the add-in (the objects of its automation model: DTE2, AddIn,
// Commands, CommandBars, Windows, Solution, Project, OutputWindow, StatusBar ...), which cannot run
// here. Each object is a plain class (a StandIn) behind a transparent proxy of the interop interface
// the add-in uses; only the members the add-in calls are answered, any other call fails and says so.
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace IdeHost
{
	/// <summary>
	/// An object of the host. Interfaces lists the interop interfaces it stands for, the first
	/// one being the one it is handed out as; its public members answer the calls made through
	/// them (a property X answers get_X and set_X, an event Y answers add_Y and remove_Y).
	/// </summary>
	public abstract class StandIn
	{
		private object proxy;

		public abstract Type[] Interfaces { get; }

		/// <summary>The object as the add-in sees it.</summary>
		public object Proxy
		{
			get
			{
				if (proxy == null)
					proxy = new HostProxy(this, Interfaces[0]).GetTransparentProxy();
				return proxy;
			}
		}

		/// <summary>The stand-in behind a proxy, or the value itself.</summary>
		public static object Unwrap(object value)
		{
			if (value != null && RemotingServices.IsTransparentProxy(value))
			{
				HostProxy hp = RemotingServices.GetRealProxy(value) as HostProxy;
				if (hp != null)
					return hp.Target;
			}
			return value;
		}

		/// <summary>A stand-in (or array of them) as the add-in sees it.</summary>
		public static object Wrap(object value)
		{
			StandIn standIn = value as StandIn;
			if (standIn != null)
				return standIn.Proxy;
			object[] array = value as object[];
			if (array != null)
			{
				object[] result = new object[array.Length];
				for (int i = 0; i < array.Length; i++)
					result[i] = Wrap(array[i]);
				return result;
			}
			return value;
		}
	}

	/// <summary>The transparent proxy's dispatcher: calls the stand-in's member of the same name.</summary>
	public class HostProxy : RealProxy, IRemotingTypeInfo
	{
		private StandIn target;

		public HostProxy(StandIn _target, Type type) : base(type)
		{
			target = _target;
		}

		public StandIn Target
		{
			get { return target; }
		}

		public string TypeName
		{
			get { return target.Interfaces[0].FullName; }
			set { }
		}

		/// <summary>The object can be cast to the interfaces its stand-in lists (and their bases).</summary>
		public bool CanCastTo(Type fromType, object o)
		{
			foreach (Type t in target.Interfaces)
			{
				if (fromType.IsAssignableFrom(t))
					return true;
			}
			return fromType.IsInstanceOfType(target);
		}

		public override IMessage Invoke(IMessage msg)
		{
			IMethodCallMessage call = (IMethodCallMessage)msg;
			object[] args = (object[])call.Args.Clone();
			for (int i = 0; i < args.Length; i++)
				args[i] = StandIn.Unwrap(args[i]);
			try
			{
				MethodInfo method = FindMethod(call.MethodName, args);
				if (method == null)
					throw new NotSupportedException("The stand-in host does not answer "
						+ call.MethodBase.DeclaringType.Name + "." + call.MethodName);
				object result = method.Invoke(target, args);
				for (int i = 0; i < args.Length; i++)
					args[i] = StandIn.Wrap(args[i]);
				return new ReturnMessage(StandIn.Wrap(result), args, args.Length, call.LogicalCallContext, call);
			}
			catch (TargetInvocationException e)
			{
				return new ReturnMessage(e.InnerException, call);
			}
			catch (Exception e)
			{
				return new ReturnMessage(e, call);
			}
		}

		/// <summary>The stand-in's public method of that name whose parameters take the arguments.</summary>
		private MethodInfo FindMethod(string name, object[] args)
		{
			foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
			{
				if (m.Name != name)
					continue;
				ParameterInfo[] parameters = m.GetParameters();
				if (parameters.Length != args.Length)
					continue;
				bool fits = true;
				for (int i = 0; i < parameters.Length && fits; i++)
				{
					Type type = parameters[i].ParameterType;
					if (type.IsByRef)
						type = type.GetElementType();
					if (args[i] == null)
						fits = !type.IsValueType;
					else if (!type.IsInstanceOfType(args[i]))
					{
						if (type.IsPrimitive && args[i] is IConvertible && !(args[i] is string))
							args[i] = Convert.ChangeType(args[i], type);
						else if (type.IsEnum && args[i] is int)
							args[i] = Enum.ToObject(type, args[i]);
						else
							fits = false;
					}
				}
				if (fits)
					return m;
			}
			return null;
		}
	}

	/// <summary>A collection of the host: enumerable, counted and indexed from 1 or by name.</summary>
	public abstract class CollectionStandIn : StandIn
	{
		protected ArrayList items = new ArrayList();

		public ArrayList List
		{
			get { return items; }
		}

		public int Count
		{
			get { return items.Count; }
		}

		public IEnumerator GetEnumerator()
		{
			ArrayList proxies = new ArrayList();
			foreach (object item in items)
				proxies.Add(Wrap(item));
			return proxies.GetEnumerator();
		}

		/// <summary>The name an item is found by through Item.</summary>
		protected abstract string NameOf(object item);

		/// <summary>The item of that name, or at that 1-based position; a missing one throws, as in the host.</summary>
		public object Item(object index)
		{
			if (index is int || index is short)
			{
				int i = Convert.ToInt32(index);
				if (i >= 1 && i <= items.Count)
					return items[i - 1];
			}
			else
			{
				foreach (object item in items)
				{
					if (String.Compare(NameOf(item), Convert.ToString(index), true) == 0)
						return item;
				}
			}
			throw new ArgumentException("The parameter is incorrect: no item " + index);
		}
	}
}
