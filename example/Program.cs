/*
 * Runs three parts of the library in turn and prints each result: natural-order sorting of names,
 * bounds and point projection on a cubic Bezier arch, and metaball iso-curves traced around two
 * particles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GH_Util;
using GH_Util.MetaBall;

List<string> names = new List<string> { "item10", "item2", "Item1", "file7" };
names.Sort(new GH_NaturalComparer());
Console.WriteLine("sorted: " + string.Join(", ", names));

// Control points as x, y pairs: (0, 0), (0, 10), (10, 10), (10, 0).
BezierF curve = new BezierF(0, 0, 0, 10, 10, 10, 10, 0);
PointF point = new PointF(5, 20);
Console.WriteLine($"bezier bounds: {curve.Bounds}");
Console.WriteLine($"project {point}: t = {curve.Project(point)}, distance = {curve.Distance(point)}");

GH_Context context = new GH_Context();
context.Accuracy = 0.5;
context.AddParticle(0, 0);
context.AddParticle(10, 0);
List<GH_IsoSurface> curves = context.SolveIsoSurfaces(0.1);
Console.WriteLine($"iso-curves: {curves.Count}");
foreach (GH_IsoSurface iso in curves)
{
	Console.WriteLine($"  {iso.Count} vertices, closed: {iso.IsClosed}");
}
