// Stand-in for the C5 generic collections library (namespace C5), which no package registry here
// serves: only what the game's scripts call. RadarPing.cs builds a C5.IList<Collider> as
// `new ArrayList<Collider>()` filled by `AddAll(Collider[])`; the steering replacement's Radar
// reads it back. Only these two names are declared, so that files which use both C5 and
// System.Collections(.Generic) keep resolving List<T>, ArrayList, IList etc. as before.
using SCG = System.Collections.Generic;

namespace C5
{
	/// <summary>An indexed list; a System.Collections.Generic list plus C5's AddAll.</summary>
	public interface IList<T> : SCG.IList<T>
	{
		/// <summary>Appends every item, in order.</summary>
		void AddAll(SCG.IEnumerable<T> items);
	}

	/// <summary>A list kept in an array that grows.</summary>
	public class ArrayList<T> : SCG.List<T>, IList<T>
	{
		public void AddAll(SCG.IEnumerable<T> items)
		{
			if (items != null)
				AddRange(items);
		}
	}
}
