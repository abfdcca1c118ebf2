// Stand-in for the Clipper v6 package, which NuGet does not serve here: the members that
// DormerFinder and ClipperExtensions call, compiled into PrivoFen.Measurements and handing the
// clipping on to the served Clipper2.
using System.Collections.Generic;
using System.Linq;
using Clipper2Lib;

namespace PrivoFen.Measurements.Internals
{
    internal struct IntPoint
    {
        public long X;
        public long Y;

        public IntPoint(double x, double y)
        {
            X = (long)x;
            Y = (long)y;
        }
    }

    internal class Clipper
    {
        private readonly Clipper64 _clipper = new Clipper64();

        public void Clear()
        {
            _clipper.Clear();
        }

        public bool AddPath(List<IntPoint> path, PolyType polyType, bool closed)
        {
            var path64 = new Path64(path.Select(point => new Point64(point.X, point.Y)));
            if (polyType == PolyType.ptSubject)
                _clipper.AddSubject(path64);
            else
                _clipper.AddClip(path64);
            return true;
        }

        /// <summary>
        /// Clipper2 takes one fill rule for both kinds of path, so the subject's is used.
        /// </summary>
        public bool Execute(ClipType clipType, List<List<IntPoint>> solution, PolyFillType subjFillType, PolyFillType clipFillType)
        {
            var paths = new Paths64();
            var done = _clipper.Execute((Clipper2Lib.ClipType)((int)clipType + 1), (FillRule)(int)subjFillType, paths);
            solution.Clear();
            solution.AddRange(paths.Select(path => path.Select(point => new IntPoint(point.X, point.Y)).ToList()));
            return done;
        }
    }
}
