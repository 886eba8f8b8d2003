/*
 * Keeps a list of DoubleObject values in CollectionBase's inner List; Add(double) wraps a plain
 * number first, and the indexer casts items back on read.
 */
using System;
using System.Collections;
using Cad.CyUtil;

namespace	Cad.JalneRel.Collections
{
	public class DoubleCollection : CollectionBase
	{
		public int Add(DoubleObject val) {return(List.Add(val));}
		/// <summary>
		/// Wraps the number in a new DoubleObject before storing it, and returns its index.
		/// </summary>
		public int Add(double val) {return(List.Add(new DoubleObject(val)));}
		public int IndexOf(DoubleObject val) {return(List.IndexOf(val));}
		public void Remove(DoubleObject val) {List.Remove(val);}
		public DoubleObject this[int i]
		{
			get {return((DoubleObject) this.List[i]);}
			set {this.List[i] = value;}
		}
	}
}
