// Small working replacement of the maker's EduUtils library (written from its callers): GridPoint (a
// cell coordinate, x = row, y = column) and GridRepGenereic / GridRep (a grid built from the scene:
// the rows are the children of the grid object, the cells the children of each row).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Common;

namespace EduUtils.GameUtil {
    [Serializable]
    public class GridPoint {
        public int x, y;

        public GridPoint(int x, int y) { this.x = x; this.y = y; }

        public static GridPoint operator +(GridPoint a, GridPoint b) { return new GridPoint(a.x + b.x, a.y + b.y); }
        public static GridPoint operator -(GridPoint a, GridPoint b) { return new GridPoint(a.x - b.x, a.y - b.y); }
        public static bool operator ==(GridPoint a, GridPoint b) {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
            return a.x == b.x && a.y == b.y;
        }
        public static bool operator !=(GridPoint a, GridPoint b) { return !(a == b); }
        public override bool Equals(object o) { return o is GridPoint p && this == p; }
        public override int GetHashCode() { return x * 397 ^ y; }
    }

    // T1 is the cell (GameObject or a component on each cell object), T2 the row type holding T1s.
    public class GridRepGenereic<T1, T2> : MonoBehaviour, IEnumerable<T1> where T2 : MultiDimensionalArray<T1> {
        public T2[] grid;

        public int rows => Rows().Length;
        public int cols => rows > 0 ? grid[0].elements.Length : 0;
        public int Length => rows;
        public T2 this[int row] => Rows()[row];

        protected virtual void Awake() { BuildGrid(); }

        T2[] Rows() {
            if (grid == null) BuildGrid();
            return grid;
        }

        void BuildGrid() {
            grid = new T2[transform.childCount];
            for (int r = 0; r < grid.Length; r++) {
                Transform row = transform.GetChild(r);
                T2 cells = (T2)Activator.CreateInstance(typeof(T2), row.childCount);
                for (int c = 0; c < row.childCount; c++) cells.elements[c] = CellOf(row.GetChild(c));
                grid[r] = cells;
            }
        }

        static T1 CellOf(Transform t) {
            if (typeof(T1) == typeof(GameObject)) return (T1)(object)t.gameObject;
            return t.GetComponent<T1>();
        }

        bool InGrid(GridPoint p) {
            T2[] g = Rows();
            return p != null && p.x >= 0 && p.x < g.Length && p.y >= 0 && p.y < g[p.x].elements.Length;
        }

        // The cell at p, or null (default) outside the grid.
        public T1 getChild(GridPoint p) { return InGrid(p) ? grid[p.x].elements[p.y] : default(T1); }

        // Where the cell sits, or null if it isn't in the grid.
        public GridPoint getPositionOfDirectChild(T1 cell) {
            T2[] g = Rows();
            for (int r = 0; r < g.Length; r++)
                for (int c = 0; c < g[r].elements.Length; c++)
                    if (ReferenceEquals(g[r].elements[c], cell)) return new GridPoint(r, c);
            return null;
        }

        public GridPoint getRandomPoint() {
            int r = UnityEngine.Random.Range(0, rows);
            return new GridPoint(r, UnityEngine.Random.Range(0, grid[r].elements.Length));
        }

        // Neighbouring positions, in or out of the grid: above is the row before, left the column before.
        public GridPoint getPositionAbove(GridPoint p) { return new GridPoint(p.x - 1, p.y); }
        public GridPoint getPositionBelow(GridPoint p) { return new GridPoint(p.x + 1, p.y); }
        public GridPoint getPositionToLeft(GridPoint p) { return new GridPoint(p.x, p.y - 1); }
        public GridPoint getPositionToRight(GridPoint p) { return new GridPoint(p.x, p.y + 1); }
        public GridPoint getPositionAbove(T1 cell) { return getPositionAbove(getPositionOfDirectChild(cell)); }
        public GridPoint getPositionToRight(T1 cell) { return getPositionToRight(getPositionOfDirectChild(cell)); }

        public T1 getAbove(GridPoint p) { return getChild(getPositionAbove(p)); }
        public T1 getBelow(GridPoint p) { return getChild(getPositionBelow(p)); }
        public T1 getToLeft(GridPoint p) { return getChild(getPositionToLeft(p)); }
        public T1 getToRight(GridPoint p) { return getChild(getPositionToRight(p)); }

        public bool hasAbove(T1 cell) { return InGrid(getPositionAbove(getPositionOfDirectChild(cell))); }
        public bool hasBelow(T1 cell) { return InGrid(getPositionBelow(getPositionOfDirectChild(cell))); }

        // The positions around p that are in the grid: above, below, left, right, then (with
        // diagonals) above-left, above-right, below-left, below-right.
        public GridPoint[] getNeighbors(GridPoint p, bool diagonals) {
            List<GridPoint> result = new List<GridPoint>();
            int[,] steps = { { -1, 0 }, { 1, 0 }, { 0, -1 }, { 0, 1 }, { -1, -1 }, { -1, 1 }, { 1, -1 }, { 1, 1 } };
            for (int i = 0; i < (diagonals ? 8 : 4); i++) {
                GridPoint n = new GridPoint(p.x + steps[i, 0], p.y + steps[i, 1]);
                if (InGrid(n)) result.Add(n);
            }
            return result.ToArray();
        }

        // Side by side in a row or a column (not diagonally).
        public bool isNeighbor(GridPoint a, GridPoint b) {
            return a != null && b != null && Math.Abs(a.x - b.x) + Math.Abs(a.y - b.y) == 1;
        }

        // Every cell, row by row.
        public IEnumerator<T1> GetEnumerator() {
            foreach (T2 row in Rows())
                foreach (T1 cell in row.elements) yield return cell;
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    [Serializable]
    public class GameObjectArray : MultiDimensionalArray<GameObject> {
        public GameObjectArray(int size) : base(size) { }
    }

    // A grid of plain cell objects.
    public class GridRep : GridRepGenereic<GameObject, GameObjectArray> { }
}
