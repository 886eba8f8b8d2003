using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Cad.JalneRel;
using Cad.JalneRel.Collections;
using Xunit;
using Xunit.Abstractions;

namespace Cad.JalneRel.Tests
{
	public class T5Scratch
	{
		private readonly ITestOutputHelper output;
		public T5Scratch(ITestOutputHelper output) { this.output = output; }

		class RefCmp : IComparer { public IList order; public int Compare(object a, object b) => order.IndexOf(a).CompareTo(order.IndexOf(b)); }

		[Fact]
		public void Harness()
		{
			int counter = 0;
			string[] names = { "BBox2List", "BBox3List", "DissectionResult3List", "Line2List", "PathElementList", "Poly2List", "Poly3ExList", "Poly3List", "Rect2List", "Rect3List", "Trapezoid2List", "Trapezoid3List", "Triangle2List", "Tristrip2List", "Tristrip3List", "VertexPoly3List", "VertexTriangle3List" };
			Assembly asm = typeof(Poly2List).Assembly;
			foreach (string n in names)
			{
				Type lt = asm.GetType("Cad.JalneRel.Collections." + n);
				PropertyInfo idx = lt.GetProperties().First(p => p.GetIndexParameters().Length == 1 && p.DeclaringType == lt);
				Type et = idx.PropertyType;
				Func<object> mk = () => {
					if (et.Name == "DissectionResult3") { var d = new Cad.JalneRel.Geo3D.DissectionResult3(); int k = ++counter; for (int i = 0; i < k; i++) d.Triangles.Add(new Cad.JalneRel.Geo3D.Triangle3(new Cad.JalneRel.Geo2D.Triangle2(new Vector2(0,0), new Vector2(1,0), new Vector2(0,1)))); return d; }
					if (et.Name == "Line2") return Activator.CreateInstance(et, new object[] { (double)Guid.NewGuid().GetHashCode(), 0.0, 1.0, 2.0 });
					return FormatterServices.GetUninitializedObject(et.IsAbstract ? asm.GetType("Cad.JalneRel.Geo2D.PathLine") : et); };
				string log = n + ":";
				void Check(string what, Func<bool> f) { try { if (!f()) log += " FAIL(" + what + ")"; } catch (Exception e) { log += " EXC(" + what + ":" + e.GetType().Name + " " + e.Message + ")"; } }
				IList l = (IList)Activator.CreateInstance(lt);
				object[] e5 = Enumerable.Range(0, 6).Select(_ => mk()).ToArray();
				Check("add", () => { for (int i = 0; i < 5; i++) if (l.Add(e5[i]) != i) return false; return l.Count == 5; });
				Check("insert", () => { l.Insert(2, e5[5]); return l.Count == 6 && l[2] == e5[5] && l[3] == e5[2] && l[5] == e5[4]; });
				Check("insertEnd", () => { object x = mk(); l.Insert(6, x); bool ok = l[6] == x && l.Count == 7; l.RemoveAt(6); return ok && l.Count == 6; });
				Check("indexof", () => l.IndexOf(e5[2]) == 3 && l.Contains(e5[4]) && !l.Contains(mk()));
				Check("removeAt", () => { l.RemoveAt(0); return l.Count == 5 && l[0] == e5[1] && l[1] == e5[5]; }); // 1 5 2 3 4
				Check("remove", () => { l.Remove(e5[5]); return l.Count == 4 && l[1] == e5[2]; }); // 1 2 3 4
				Check("rangeErr", () => { try { var _ = l[4]; return false; } catch (ArgumentOutOfRangeException) { } try { var _ = l[-1]; return false; } catch (ArgumentOutOfRangeException) { } try { l.Insert(5, mk()); return false; } catch (ArgumentOutOfRangeException) { } return true; });
				Check("reverse", () => { lt.GetMethod("Reverse", Type.EmptyTypes).Invoke(l, null); return l[0] == e5[4] && l[3] == e5[1]; }); // 4 3 2 1
				Check("reverseRange", () => { lt.GetMethod("Reverse", new[] { typeof(int), typeof(int) }).Invoke(l, new object[] { 1, 2 }); return l[0] == e5[4] && l[1] == e5[2] && l[2] == e5[3] && l[3] == e5[1]; }); // 4 2 3 1
				Check("sort", () => { var c = new RefCmp { order = new ArrayList(e5) }; lt.GetMethod("Sort", new[] { typeof(IComparer) }).Invoke(l, new object[] { c }); return l[0] == e5[1] && l[1] == e5[2] && l[2] == e5[3] && l[3] == e5[4]; }); // 1 2 3 4
				Check("sortRange", () => { var c = new RefCmp { order = new ArrayList(e5.Reverse().ToArray()) }; lt.GetMethod("Sort", new[] { typeof(int), typeof(int), typeof(IComparer) }).Invoke(l, new object[] { 1, 2, c }); return l[0] == e5[1] && l[1] == e5[3] && l[2] == e5[2] && l[3] == e5[4]; }); // 1 3 2 4
				Check("toArray", () => { Array a = (Array)lt.GetMethod("ToArray").Invoke(l, null); return a.Length == 4 && a.GetValue(1) == e5[3]; });
				Check("copyTo", () => { Array a = Array.CreateInstance(et, 6); ((ICollection)l).CopyTo(a, 2); return a.GetValue(2) == e5[1] && a.GetValue(5) == e5[4]; });
				Check("enum", () => { int k = 0; foreach (object o in l) { if (o != l[k++]) return false; } return k == 4; });
				Check("enumInvalid", () => { var en = l.GetEnumerator(); en.MoveNext(); l.Add(mk()); try { en.MoveNext(); return false; } catch (InvalidOperationException) { } l.RemoveAt(4); return true; });
				Check("enumSet", () => { var en = l.GetEnumerator(); en.MoveNext(); object x = l[0]; l[0] = x; return en.MoveNext(); });
				Check("removeRange", () => { object x = mk(), y = mk(); l.Add(x); l.Add(y); lt.GetMethod("RemoveRange").Invoke(l, new object[] { 1, 3 }); return l.Count == 3 && l[0] == e5[1] && l[1] == x && l[2] == y; });
				Check("removeRangeErr", () => { try { lt.GetMethod("RemoveRange").Invoke(l, new object[] { 2, 2 }); return false; } catch (TargetInvocationException t) when (t.InnerException is ArgumentException) { return l.Count == 3; } });
				Check("clone", () => { IList c = (IList)lt.GetMethod("Clone", Type.EmptyTypes).Invoke(l, null); return c.Count == 3 && c[1] == l[1] && c.GetType() == lt; });
				Check("cloneIndep", () => { IList c = (IList)lt.GetMethod("Clone", Type.EmptyTypes).Invoke(l, null); c.RemoveAt(0); return l.Count == 3; });
				MethodInfo copy = lt.GetMethod("Copy", Type.EmptyTypes);
				log += copy == null ? " noCopy" : "";
				MethodInfo ro = lt.GetMethod("ReadOnly", BindingFlags.Static | BindingFlags.Public);
				Check("readOnly", () => { IList r = (IList)ro.Invoke(null, new object[] { l }); if (!r.IsReadOnly || r.Count != 3 || r[2] != l[2]) return false; try { r.Add(mk()); return false; } catch (NotSupportedException) { } try { r[0] = mk(); return false; } catch (NotSupportedException) { } l.Add(mk()); bool ok = r.Count == 4; l.RemoveAt(3); return ok && ((ICollection)r).SyncRoot == ((ICollection)l).SyncRoot; });
				Check("roClone", () => { IList r = (IList)ro.Invoke(null, new object[] { l }); IList c = (IList)lt.GetMethod("Clone", Type.EmptyTypes).Invoke(r, null); return c.IsReadOnly && c.Count == 3; });
				PropertyInfo uq = lt.GetProperty("IsUnique");
				log += uq == null ? " noUnique" : "";
				if (uq != null) Check("unique", () => { uq.SetValue(l, true); try { l.Add(l[0]); return false; } catch (NotSupportedException) { } try { l.Insert(0, l[1]); return false; } catch (NotSupportedException) { } l[1] = l[1]; uq.SetValue(l, false); l.Add(l[0]); try { uq.SetValue(l, true); return false; } catch (TargetInvocationException t) when (t.InnerException is InvalidOperationException) { } bool ok = !(bool)uq.GetValue(l); l.RemoveAt(3); return ok; });
				Check("addRangeList", () => { IList other = (IList)Activator.CreateInstance(lt); other.Add(mk()); other.Add(mk()); lt.GetMethod("AddRange", new[] { lt }).Invoke(l, new object[] { other }); return l.Count == 5 && l[3] == other[0] && l[4] == other[1]; });
				Check("addRangeArr", () => { Array a = Array.CreateInstance(et, 2); a.SetValue(mk(), 0); a.SetValue(mk(), 1); lt.GetMethod("AddRange", new[] { et.MakeArrayType() }).Invoke(l, new object[] { a }); return l.Count == 7 && l[6] == a.GetValue(1); });
				Check("grow", () => { for (int i = 0; i < 40; i++) l.Add(mk()); return l.Count == 47; });
				Check("trim", () => { lt.GetMethod("TrimToSize").Invoke(l, null); return (int)lt.GetProperty("Capacity").GetValue(l) == 47 && l[46] != null; });
				Check("clear", () => { l.Clear(); return l.Count == 0; });
				Check("ctorCopy", () => { IList a = (IList)Activator.CreateInstance(lt); a.Add(mk()); a.Add(mk()); IList b = (IList)Activator.CreateInstance(lt, new object[] { a }); return b.Count == 2 && b[1] == a[1]; });
				output.WriteLine(log);
			}
		}
	}
}
