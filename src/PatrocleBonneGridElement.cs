/*
 * Runs a tile board where clicking a group of two or more touching tiles of the same kind clears
 * it; the remaining tiles slide toward column 0, and new tiles enter from the spawn column until
 * every slot is full. A bone tile is spawned once the board has been filled a few times and no
 * bone is present. When the bone reaches column 0 it is taken off the board, jumps to
 * BonneJumpPosition and counts toward bonesToEat, and reaching bonesToEat ends the game. Control
 * cycles between FillEmptyCellToLeft and FillGrid through a delayed Invoke. Each full board is
 * checked for a clearable group and shuffled until one exists. Every method relies on each slot's
 * empty flag matching what the slot actually holds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Interface;
using DG.Tweening;
using TMPro;
using System;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduSoft.JSON;
using Sound = EduUtils.Sound;

public class PatrocleBonneGridElement : MainGameScript
{

    public AudioClip GoodFX, BamfFX;
    public ObjectSequenceNumberDisplay ToCollect, Collected;
    public Transform BonneJumpPosition;
    public Animator patrocleEatAnim;
    public Transform bonePrefab;

    /// <summary>
    /// Indexed by the cellIndex() of each cleared tile, so it needs one entry per tile kind that
    /// can be cleared.
    /// </summary>
    public Transform[] SpufCellAnims;

    public CrushCellElement CellPrefab;
    public CrushGrid CellGrid;
    [ReadOnly]
    public int eatenBones;
    public int bonesToEat;
    /// <summary>
    /// Holds both the result of the last flood fill and its work queue: connectedCellIndex walks
    /// the list while new matches are appended to its end.
    /// </summary>
    List<CrushCellElement> ConnectedCells;
    TimeCalculator tCalc;

    public float distance;
    int connectedCellIndex;

    public bool canClick;
    /// <summary>
    /// Set while a taken bone is jumping; it stops isBonneOnLastColl from taking another bone until
    /// the jump completes.
    /// </summary>
    bool bonneFound;

    CrushCellElement bonne;
    Transform Bone;

    /// <summary>
    /// Counts FillGrid calls, nested ones included: bones may spawn only from the third call on,
    /// and the no-move check runs from the second.
    /// </summary>
    int epochIndex;

    Sound.SoundClip GoodFXClip, BamfFXClip;
    Sound.SoundManager sManager;
    // Use this for initialization
    void Start()
    {
        Sound.SoundManager.reset();
        sManager = Sound.SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BamfFXClip = sManager.addSound(BamfFX, "SFX");

        tCalc = new TimeCalculator(distance, 1);

        // Every slot starts empty, so the first FillGrid spawns a tile in each row's spawn slot
        // and the slide and refill cycle fills the rest.
        for (int a = 0; a < CellGrid.Length; a++)
        {
            for (int b = 0; b < CellGrid[a].elements.Length; b++)
            {
                CellGrid[a][b].gameObject.AddComponent<MouseEventSystem>().MouseEvent += GridCellClick;
                CellGrid[a][b].empty = true;
            }
        }

        ToCollect.setNumber(bonesToEat);
        FillGrid();
    }

    void GridCellClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            if (target.GetComponentInChildren<CrushCellElement>() == null)
                return;
            CrushCellElement clicked = target.GetComponentInChildren<CrushCellElement>();
            // The flood fill reads this index as its queue position, so it must be reset before
            // every search.
            connectedCellIndex = 0;
            GetNeighbors(clicked);
            // A lone tile is no group; nothing is cleared and no refill starts.
            if (ConnectedCells.Count <= 1)
                return;
            BamfFXClip.Play();
            foreach (CrushCellElement connectedCell in ConnectedCells)
            {

                Transform anim = Instantiate(SpufCellAnims[connectedCell.cellIndex()], connectedCell.transform.position, Quaternion.identity);
                // Marking the slot empty before the slide is what lets FillEmptyCellToLeft move
                // tiles into it.
                CellGrid[connectedCell.elementPoint.x][connectedCell.elementPoint.y].empty = true;
                Destroy(connectedCell.gameObject);
                Destroy(anim.gameObject, 0.4f);


            }
            // Slides the remaining tiles left; this ends in a delayed FillGrid, which refills the
            // spawn column.
            FillEmptyCellToLeft();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void GetNeighbors(CrushCellElement targetCell)
    {
        ConnectedCells = new List<CrushCellElement>();
        GetAllConnectedNeighbors(targetCell);
    }


    /// <summary>
    /// Breadth-first search written as recursion: each call appends the same-kind neighbours of
    /// target not yet listed, advances connectedCellIndex and recurses on the next listed cell,
    /// stopping once the index passes the end. Example: clicking A whose only same-kind neighbour
    /// is B lists A, then B at index 1; B adds nothing new, the index becomes 2 and the search
    /// stops with two cells. The recursion depth equals the group size.
    /// </summary>
    void GetAllConnectedNeighbors(CrushCellElement target)
    {
        GridPoint[] neighbors = CellGrid.getNeighbors(target.elementPoint, false);
        if (!ConnectedCells.Contains(target))
        {
            ConnectedCells.Add(target);
        }
        for (int a = 0; a < neighbors.Length; a++)
        {
            CrushCellElement cell = CellGrid[neighbors[a].x][neighbors[a].y].GetComponentInChildren<CrushCellElement>();
            if (cell != null && !ConnectedCells.Contains(cell))
            {
                if (cell.cellIndex() == target.cellIndex())
                    ConnectedCells.Add(cell);
            }
        }
        connectedCellIndex++;
        if (connectedCellIndex <= ConnectedCells.Count - 1)
        {
            target = ConnectedCells[connectedCellIndex];
            GetAllConnectedNeighbors(target);
        }
    }

    /// <summary>
    /// Gravity variant that drops tiles downward; clicks use FillEmptyCellToLeft instead.
    /// </summary>
    void FillEmptyCells()
    {

        for (int a = 0; a < CellGrid.Length; a++)
        {
            for (int b = 0; b < CellGrid[a].elements.Length; b++)
            {
                if (!CellGrid[a][b].empty)
                {
                    CrushCellElement element = CellGrid[a][b].GetComponentInChildren<CrushCellElement>();
                    bool foundBelow = false;
                    GridPoint foundBelowPoint = new GridPoint(a, b);
                    GridPoint startingPoint = new GridPoint(a, b);
                    // Walks down one slot at a time while the slot below is empty, stopping when
                    // getPositionBelow leaves the rows of the grid.
                    while (!foundBelow)
                    {
                        foundBelow = true;
                        GridPoint point = CellGrid.getPositionBelow(foundBelowPoint);
                        if (point.x < CellGrid.grid.Length)
                        {
                            CrushCell cellbelow = null;
                            try
                            {
                                cellbelow = CellGrid[point.x][point.y];
                            }
                            catch
                            {
                                Debug.Log("FUCK U");
                            }
                            if (cellbelow.empty)
                            {
                                foundBelow = false;
                                foundBelowPoint = point;

                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (startingPoint != foundBelowPoint)
                    {
                        CellGrid[startingPoint.x][startingPoint.y].empty = true;
                        CellGrid[foundBelowPoint.x][foundBelowPoint.y].empty = false;
                        element.elementPoint = foundBelowPoint;
                        element.transform.SetParent(CellGrid[foundBelowPoint.x][foundBelowPoint.y].transform);
                        float time = tCalc.calcTime(CellGrid[startingPoint.x][startingPoint.y].transform.position, CellGrid[foundBelowPoint.x][foundBelowPoint.y].transform.position);
                        element.transform.DOLocalMove(Vector3.zero, time, false);
                    }
                }
            }
        }
        Invoke("FillGrid", 0.2f);
    }

    /// <summary>
    /// Slots are scanned from index 0 upward, so tiles nearer column 0 settle first and each later
    /// tile slides into the leftmost free slot before the next occupied one in its row. Example: a
    /// row holding empty, empty, X moves X from column 2 to column 0, because columns 1 and 0 are
    /// empty and column -1 ends the walk.
    /// </summary>
    void FillEmptyCellToLeft()
    {

        for (int a = 0; a < CellGrid.Length; a++)
        {
            for (int b = 0; b < CellGrid[a].elements.Length; b++)
            {
                if (!CellGrid[a][b].empty)
                {
                    CrushCellElement element = CellGrid[a][b].GetComponentInChildren<CrushCellElement>();
                    bool foundToLeft = false;
                    GridPoint foundLeftPoint = new GridPoint(a, b);
                    GridPoint startingPoint = new GridPoint(a, b);
                    while (!foundToLeft)
                    {
                        foundToLeft = true;
                        // Tiles move toward index 0, the column where bones are collected.
                        GridPoint point = CellGrid.getPositionToLeft(foundLeftPoint);
                        // A negative column means the walk has left the row.
                        if (point.y >= 0)
                        {
                            CrushCell cellLeft = null;
                            try
                            {
                                cellLeft = CellGrid[point.x][point.y];
                            }
                            catch
                            {
                                Debug.Log("FUCK U");
                            }
                            if (cellLeft.empty)
                            {
                                foundToLeft = false;
                                foundLeftPoint = point;

                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    // The tile is reparented to its new slot and tweened to that slot's local
                    // origin, and the slide time comes from the distance between the two slots.
                    if (startingPoint != foundLeftPoint)
                    {
                        CellGrid[startingPoint.x][startingPoint.y].empty = true;
                        CellGrid[foundLeftPoint.x][foundLeftPoint.y].empty = false;
                        element.elementPoint = foundLeftPoint;
                        element.transform.SetParent(CellGrid[foundLeftPoint.x][foundLeftPoint.y].transform);
                        float time = tCalc.calcTime(CellGrid[startingPoint.x][startingPoint.y].transform.position, CellGrid[foundLeftPoint.x][foundLeftPoint.y].transform.position);
                        element.transform.DOLocalMove(Vector3.zero, time, false);
                    }
                }
            }
        }
        // The delay lets the slides run before FillGrid spawns new tiles and checks the board
        // again.
        Invoke("FillGrid", 0.2f);
    }

    /// <summary>
    /// Returns false at the first tile that has a same-kind neighbour, a group a click could clear;
    /// a board with no tiles counts as having no moves.
    /// </summary>
    bool NoMoreMoves()
    {

        for (int a = 0; a < CellGrid.Length; a++)
        {
            for (int b = 0; b < CellGrid[a].elements.Length; b++)
            {
                if (CellGrid[a][b].GetComponentInChildren<CrushCellElement>())
                {
                    CrushCellElement tile = CellGrid[a][b].GetComponentInChildren<CrushCellElement>();
                    GridPoint[] neighbors = CellGrid.getNeighbors(tile.elementPoint, false);
                    for (int c = 0; c < neighbors.Length; c++)
                    {
                        CrushCellElement element = CellGrid[neighbors[c].x][neighbors[c].y].GetComponentInChildren<CrushCellElement>();
                        if (element != null)
                        {
                            if (element.cellIndex() == tile.cellIndex())
                                return false;
                        }
                    }
                }
            }
        }
        return true;
    }


    public void FillGrid()
    {

        epochIndex++;
        // The spawn column is taken from the row count, so it is the last column when rows and
        // columns are equal.
        int spawnColumn = CellGrid.Length - 1;
        bool hasEmpty;
        for (int a = 0; a < CellGrid.Length; a++)
        {
            CrushCell cell = CellGrid[a][spawnColumn];

            if (cell.empty)
            {

                CrushCellElement element = Instantiate(CellPrefab);
                element.transform.parent = cell.transform;
                // New tiles start 1.8 units right of their slot and slide in.
                element.transform.localPosition = new Vector3(1.8f, 0, 0);
                element.elementPoint = new GridPoint(a, spawnColumn);
                // Each spawned slot is marked non-empty before the next row is checked, so
                // hasBoneOnGrid sees a bone placed earlier in this loop and at most one bone
                // spawns per pass. Because epochIndex must exceed 2, the first two fills never
                // contain a bone.
                if (!hasBoneOnGrid() && epochIndex > 2)
                {
                    element.setIndex(true);
                }
                else
                {
                    element.setIndex(false);
                }
                cell.empty = false;
                float time = tCalc.calcTime(element.transform.position, cell.transform.position);
                element.transform.DOLocalMove(Vector3.zero, time, false);
            }
        }
        hasEmpty = false;
        foreach (CrushCell empt in CellGrid)
        {
            if (empt.empty)
            {
                hasEmpty = true;
            }

        }
        if (hasEmpty)
        {
            // Recursion through FillEmptyCellToLeft and the Invoke keeps refilling until no slot
            // is empty.
            FillEmptyCellToLeft();
        }
        if (isBonneOnLastColl())
        {
            bonneFound = true;
            TakeBonne();
            // The bone's slot is empty again and its refill is pending.
            hasEmpty = true;
        }
        // Only a full grid is checked; the refill still pending does the check once it is full.
        if (!hasEmpty && NoMoreMoves() && epochIndex >= 2)
        {
            Debug.Log("No more moves...mix grid!");
            canClick = false;
            StartCoroutine(ShuffleGrid());
        }
    }
    /// <summary>
    /// A bone is the tile whose cellIndex() equals its last child index.
    /// </summary>
    bool hasBoneOnGrid()
    {
        for (int a = 0; a < CellGrid.Length; a++)
        {
            for (int b = 0; b < CellGrid[a].elements.Length; b++)
            {
                if (!CellGrid[a][b].empty)
                {
                    CrushCellElement element = CellGrid[a][b].GetComponentInChildren<CrushCellElement>();
                    if (element.cellIndex() == element.children.Length - 1)
                        return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Only column 0 is checked. On a bone it spawns the flying Bone at the tile, detaches and
    /// hides the tile, empties the slot and starts a nested FillGrid. That nested call runs before
    /// the caller sets bonneFound, and the emptied slot keeps it from finding the same bone.
    /// </summary>
    bool isBonneOnLastColl()
    {
        if (bonneFound)
            return false;
        for (int a = 0; a < CellGrid.Length; a++)
        {
            if (!CellGrid[a][0].empty)
            {

                CrushCellElement element = CellGrid[a][0].GetComponentInChildren<CrushCellElement>();
                if (element.cellIndex() == element.children.Length - 1)
                {
                    bonne = element;
                    Bone = Instantiate(bonePrefab, element.transform.position, Quaternion.identity);
                    bonne.transform.SetParent(null);
                    bonne.gameObject.SetActive(false);
                    CellGrid[a][0].empty = true;
                    FillGrid();
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The count and the end check happen at once. The jump (height 1.5, one hop, 0.5 s) and the
    /// eating animation follow, and bonneFound is cleared only when the jump completes. Example:
    /// with bonesToEat 3, the third bone locks clicks and die(1) runs 1.5 s later.
    /// </summary>
    void TakeBonne()
    {
        eatenBones++;
        Collected.setNumber(eatenBones);


        if (eatenBones >= bonesToEat)
        {
            canClick = false;
            StartCoroutine(DoEndGame());
        }

        Bone.transform.DOJump(BonneJumpPosition.position, 1.5f, 1, 0.5f, false)
        .SetEase(Ease.Linear).OnComplete(() =>
        {
            bonneFound = false;
            Destroy(Bone.gameObject);
            GoodFXClip.Play();
            patrocleEatAnim.Play("patrocle_eating", 0, 0);
        });

    }

    IEnumerator DoEndGame()
    {
        yield return new WaitForSeconds(1.5f);
        Debug.Log("END GAME GOOD!");
        die(1);

    }

    /// <summary>
    /// Bones stay in their slots. Every other tile moves to a slot drawn from the list of slots
    /// that held non-bone tiles, and its elementPoint is read back from that slot's name, so slot
    /// names must have the form prefix_x_y.
    /// </summary>
    IEnumerator ShuffleGrid()
    {
        yield return new WaitForSeconds(0.2f);

        List<CrushCell> randomizeList = new List<CrushCell>();
        foreach (CrushCell cell in CellGrid)
        {

            CrushCellElement element = cell.GetComponentInChildren<CrushCellElement>();
            if (element == null)
                continue;
            if (element.cellIndex() == element.children.Length - 1)
            {
                continue;
            }
            else
            {
                randomizeList.Add(cell);
            }


        }
        Randomizer randomizer = new Randomizer(randomizeList, false);
        for (int a = 0; a < CellGrid.Length; a++)
        {
            for (int b = 0; b < CellGrid[a].elements.Length; b++)
            {

                CrushCellElement element = CellGrid[a][b].GetComponentInChildren<CrushCellElement>();
                if (element == null)
                    continue;
                if (element.cellIndex() == element.children.Length - 1)
                {
                }
                else
                {
                    int index = randomizer.getRandom(false);

                    element.transform.SetParent(randomizeList[index].transform);
                    element.transform.DOLocalMove(Vector3.zero, .25f, false).SetEase(Ease.Linear);
                    string[] splits = randomizeList[index].name.Split('_');
                    element.elementPoint.x = Convert.ToInt32(splits[1]);
                    element.elementPoint.y = Convert.ToInt32(splits[2]);
                }


            }
        }
        // Waits for the 0.25 s moves to finish before the new layout is tested.
        yield return new WaitForSeconds(0.5f);
        // A layout with still no move is shuffled again.
        if (NoMoreMoves())
            StartCoroutine(ShuffleGrid());
        else
            canClick = true;
    }
}
