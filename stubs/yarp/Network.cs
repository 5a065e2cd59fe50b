// A small working replacement of YARP's C# binding (Network and the buffered ports), in one process:
// a port is known by its name while open, and write() puts the prepared object in the queue of every
// port connected from it. A written object stays the port's own until each of those has read its copy;
// then prepare() may hand it out again, with what it held.
using System.Collections.Generic;
using System.Linq;
using System.Threading;

public static class Network
{
	internal static readonly object gate = new object ();
	internal static readonly Dictionary<string, Port> ports = new Dictionary<string, Port> ();

	static int users;

	public static void init ()
	{
		lock (gate)
			users++;
	}

	// as in YARP, each init() has its fini(); the last one shuts the network down, and what is still open closes
	public static void fini ()
	{
		lock (gate) {
			if (users > 0)
				users--;
			if (users == 0)
				foreach (Port port in ports.Values.ToList ())
					port.close ();
		}
	}

	public static bool connect (string from, string to)
	{
		lock (gate) {
			Port source, target;
			if (!ports.TryGetValue (from, out source) || !ports.TryGetValue (to, out target))
				return false;
			if (!source.outputs.Contains (target)) {
				source.outputs.Add (target);
				target.inputs.Add (source);
			}
			return true;
		}
	}
}

public abstract class Port
{
	internal string name;
	internal readonly List<Port> outputs = new List<Port> ();
	internal readonly List<Port> inputs = new List<Port> ();

	// false while another open port has that name
	public bool open (string name)
	{
		lock (Network.gate) {
			if (Network.ports.ContainsKey (name))
				return false;
			close ();
			this.name = name;
			Network.ports [name] = this;
			return true;
		}
	}

	public void close ()
	{
		lock (Network.gate) {
			if (name == null)
				return;
			Network.ports.Remove (name);
			name = null;
			foreach (Port peer in outputs)
				peer.inputs.Remove (this);
			foreach (Port peer in inputs)
				peer.outputs.Remove (this);
			outputs.Clear ();
			inputs.Clear ();
			Monitor.PulseAll (Network.gate);
		}
	}

	public int getInputCount ()
	{
		lock (Network.gate)
			return inputs.Count;
	}

	public int getOutputCount ()
	{
		lock (Network.gate)
			return outputs.Count;
	}
}

public abstract class BufferedPort<T> : Port where T : class, new()
{
	/// <summary>
	/// Every unread object is kept in order here, while YARP's BufferedPort, unless set strict,
	/// keeps only the newest.
	/// </summary>
	readonly Queue<T> received = new Queue<T> ();
	readonly List<T> pool = new List<T> ();
	T prepared;

	protected abstract T Copy (T item);

	// the same object until write(), then one that no connected port still has to read, or a new one
	public T prepare ()
	{
		lock (Network.gate) {
			if (prepared == null)
				prepared = pool.FirstOrDefault (item => !outputs.Any (peer => ((BufferedPort<T>)peer).received.Contains (item)));
			if (prepared == null)
				pool.Add (prepared = new T ());
			return prepared;
		}
	}

	public void write ()
	{
		lock (Network.gate) {
			T item = prepare ();
			foreach (BufferedPort<T> peer in outputs)
				peer.received.Enqueue (item);
			prepared = null;
			Monitor.PulseAll (Network.gate);
		}
	}

	// a copy of the oldest object received; with none, waits for one, or gives null when shouldWait is false or the port closes
	public T read (bool shouldWait = true)
	{
		lock (Network.gate) {
			while (received.Count == 0) {
				if (!shouldWait || name == null)
					return null;
				Monitor.Wait (Network.gate);
			}
			// The reader gets a copy it owns, whereas YARP hands out the port's own object until
			// the next read.
			return Copy (received.Dequeue ());
		}
	}
}

public class BufferedPortBottle : BufferedPort<Bottle>
{
	protected override Bottle Copy (Bottle item)
	{
		Bottle copy = new Bottle ();
		copy.copy (item);
		return copy;
	}
}

public class BufferedPortImageRgb : BufferedPort<ImageRgb>
{
	protected override ImageRgb Copy (ImageRgb item)
	{
		return item.Clone ();
	}
}
