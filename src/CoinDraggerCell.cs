/*
 * One cell of the coin grid, kept in sync in the editor with a child shape chosen by shapeType.
 * When shapeType changes outside play mode, Update destroys the old shape. It then instantiates
 * the matching prefab under the cell at shapePosition and hands it the cell's grid position.
 * isOccupied is rewritten every frame by CoinDraggerLevel, and isExitCell marks where the coin
 * finishes a level.
 */
using UnityEngine;
using EduUtils.GameUtil;

[ExecuteInEditMode]
public class CoinDraggerCell : MonoBehaviour
{
    public static Vector3 shapePosition =new Vector3(-0.9f, 0.9f,0.0f);

    public CoinDraggerShape[] shapePrefabs;

    public CoinDraggerShape.ShapeType shapeType;
    private CoinDraggerShape.ShapeType oldType;

    public CoinDraggerShape currentShape;

    public bool isOccupied;
    public bool isExitCell;

   
    public GridPoint gridPosition;

    void Start()
    {
        // A cell whose single child is already a shape adopts it.
        if (currentShape == null && transform.childCount == 1)
        {
            currentShape = transform.GetChild(0).GetComponent<CoinDraggerShape>();
        }

        if (Application.isEditor && !Application.isPlaying)
        {
            // The cell's position comes from the grid two levels up, so cells must sit exactly
            // there in the hierarchy.
            gridPosition = transform.parent.parent.GetComponent<CoinDraggerGrid>().getPositionOfDirectChild(this);
            if(currentShape!=null)
            oldType = currentShape.shapeType;
        }

        
    }

    // Update is called once per frame
    void Update()
    {
        if (Application.isEditor &&!Application.isPlaying && shapeType!=oldType)
        {
            oldType = shapeType;
            if (currentShape != null)
            {
                DestroyImmediate(currentShape.gameObject);
            }
            if (shapeType != CoinDraggerShape.ShapeType.NONE)
            {
                // Prefabs must follow the enum after NONE: VERTICAL2 at index 0 through COIN at
                // index 4.
                currentShape = Instantiate(shapePrefabs[((int)shapeType)-1]);
                currentShape.transform.parent = this.transform;
                currentShape.transform.localPosition = shapePosition;
                currentShape.gridPosition = gridPosition;
            }
        }
    }
}
