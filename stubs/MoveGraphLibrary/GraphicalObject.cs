// Stand-in for MoveGraphLibrary's GraphicalObject (the library can't be had): written from its callers in src/.
using System.Threading;

namespace MoveGraphLibrary
{
    // Any object that the Mover can catch and drag: its cover of nodes tells where and how.
    public abstract class GraphicalObject
    {
        static long lastID = 0;

        protected Cover cover;
        long id = Interlocked.Increment (ref lastID);
        bool bMovable = true;
        bool bTransparentForMover = false;

        public long ID
        {
            get { return (id); }
        }
        public bool Movable
        {
            get { return (bMovable); }
            set { bMovable = value; }
        }
        public bool TransparentForMover
        {
            get { return (bTransparentForMover); }
            set { bTransparentForMover = value; }
        }
        internal Cover Cover
        {
            get { return (cover); }
        }

        public virtual void DefineCover ()
        {
        }
        public virtual void Move (int dx, int dy)
        {
        }
        public virtual bool MoveNode (int iNode, int dx, int dy, System.Drawing.Point ptM, System.Windows.Forms.MouseButtons catcher)
        {
            return (false);
        }
        public void IntoMover (Mover mover, int iPos)
        {
            mover.Insert (iPos, this);
        }
    }
}
