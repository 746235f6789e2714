/*
 * Builds a grid board of tiles and moves a painter across it in slide-until-blocked steps. prepare
 * must run first: it creates one tile per whole unit of the board's x and z scale, marks tiles
 * under environment objects as walls, optionally drops an item on a random free tile, and spawns
 * the painter, inactive, on the start tile. MovePainter then slides the painter from its stored
 * grid cell until a wall or the board edge, tweening the move and painting each crossed tile on a
 * timed delay. Static events report whether each swipe moved the painter.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class BoardController : MonoBehaviour
{
    public GameObject tilePrefab;
    public GameObject painterPrefab;
    public List<TileController> tiles = new List<TileController>();
    public GameObject tilesParent;
    public GameObject environmentParent;
    public TileController painter;
    public PainterController painterController;
    /// <summary>
    /// Set while a move tween runs; MovePainter ignores input until the move sequence's callback
    /// clears it.
    /// </summary>
    private bool painterIsMovingNow = false;
    public bool boardCompleted = false;

    public delegate void OnFailedMovement(MOVE_SIDE side);
    /// <summary>
    /// Static, so a subscriber hears from every board and stays subscribed until it removes itself.
    /// </summary>
    public static event OnFailedMovement onFailedMovement;

    public delegate void OnSuccessMovement(MOVE_SIDE side);
    public static event OnSuccessMovement onSuccessMovement;

    public void prepare(int itemId)
    {
        // Scale is truncated to whole tiles: a 5.7 × 4 board yields 5 × 4 = 20 tiles.
        var boardX = (int)transform.localScale.x;
        var boardZ = (int)transform.localScale.z;

        var tilesCount = (boardX * boardZ);

        int cur_x = 0;

        int cur_z = 0;

        for(int i = 0; i<tilesCount; i++)
        {
            var newTile = Instantiate(tilePrefab, tilesParent.transform);

            var newTileController = newTile.GetComponent<TileController>();

            tiles.Add(newTileController);

            // Tile centres sit at half units with a slight lift, e.g. grid (2, 1) goes to (2.5,
            // 0.005, 1.5); later code truncates these back to grid coordinates.
            newTile.transform.localPosition = new Vector3(0.5f+cur_x, 0.005f, 0.5f + cur_z);

            newTileController.x_pos = cur_x;

            newTileController.z_pos = cur_z;

            cur_x++;

            // Tiles are laid row by row along x, moving to the next z row when a row fills.
            if(cur_x >= boardX)
            {
                cur_x = 0;

                cur_z++;
            }

            if(cur_z >= boardZ)
            {
                cur_z = 0;
            }
        }

        foreach (Transform child in environmentParent.transform)
        {
            HouseObjectInfo houseObject = child.gameObject.GetComponent<HouseObjectInfo>();
            if(houseObject != null)
            {
                // The object's local x/z is read as its corner grid cell, and its footprint spans
                // size_x by size_y cells.
                Vector2 startTile = new Vector2(child.gameObject.transform.localPosition.x, child.gameObject.transform.localPosition.z);
                Vector2 size = new Vector2(houseObject.size_x - 1, houseObject.size_y - 1);

                Vector2 currentTile = startTile;

                bool complete = false;

                // Walks the footprint row by row: for size 2 × 2 at (3, 4) it visits (3,4), (4,4),
                // (3,5), (4,5) and stops at the far corner.
                while(!complete)
                {
                    TileController tileController = this.GetTile((int)currentTile.x, (int)currentTile.y);

                    // A start marker only flags the tile under it and is hidden; it never makes
                    // that tile a wall.
                    if (child.gameObject.tag == "PainterStartPos")
                    {
                        tileController.isPainterStartTile = true;
                        child.gameObject.SetActive(false);
                    }
                    else  if (tileController != null)
                    {
                        tileController.isUsed = true;
                        // Wall tiles take the environment's wall colour.
                        tileController.GetComponent<MeshRenderer>().material.color = Var.getWallColor(Var.getEnviromentColor());
                    }

                    if((int)currentTile.x >= ( ( int)startTile.x + (int)size.x) && (int)currentTile.y >= ((int)startTile.y + (int)size.y))
                    {
                        break;
                    }
                    ++currentTile.x;
                    if((int)currentTile.x > ((int)startTile.x + (int)size.x) && (int)currentTile.y < ((int)startTile.y + (int)size.y))
                    {
                        ++currentTile.y;
                        currentTile.x = startTile.x;
                    }
                }


            }
        }

        // Zero means no item; otherwise the item goes on a random tile that is neither a wall nor
        // the start tile.
        if(itemId != 0)
        {
            TileController unusedTile = GetUnusedTile();
            if (unusedTile != null)
            {
                unusedTile.SetDropItem(itemId);
            }
        }
        
        

        for (int i = 0; i < tiles.Count; i++)
        {
            var tile = tiles[i];

            // Only the first start tile gets a painter; the loop breaks after spawning it.
            if (tile.isPainterStartTile)
            {
                var newPainter = Instantiate(painterPrefab, tilesParent.transform);
                painter = newPainter.GetComponent<TileController>();

                painterController = painter.gameObject.GetComponent<PainterController>();
                painterController.prepare(Var.getCurrentCharacterType());

                painter.gameObject.SetActive(false);

                // Truncating the tile's centre recovers its grid cell: 3.5 becomes 3.
                painter.x_pos = (int)tile.transform.localPosition.x;
                painter.z_pos = (int)tile.transform.localPosition.z;

                // Lifted by 0.001 so the painter sits just above the tile surface.
                newPainter.transform.localPosition = new Vector3(tile.transform.localPosition.x, tile.transform.localPosition.y + 0.001f, tile.transform.localPosition.z);

                break;
            }
        }
    }

    /// <summary>
    /// Picks uniformly among free tiles; Random.Range excludes its upper bound, so every index is
    /// valid, and null is returned when none remain.
    /// </summary>
    TileController GetUnusedTile()
    {
        List<TileController> unusedTiles = new List<TileController>();
        for (int i = 0; i < tiles.Count; i++)
        {
            if(!tiles[i].isUsed && !tiles[i].isPainterStartTile)
            {
                unusedTiles.Add(tiles[i]);
            }
        }
        if(unusedTiles.Count>0)
        return unusedTiles[UnityEngine.Random.Range(0, unusedTiles.Count)];
        return null;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public enum MOVE_SIDE
    {
        UNKNOWN,
        RIGHT,
        LEFT,
        UP,
        DOWN
    }

    /// <summary>
    /// Slides the painter one cell at a time in the given direction until the next cell is a wall
    /// or off the board; a swipe that cannot move even one cell fires onFailedMovement instead.
    /// </summary>
    public void MovePainter(MOVE_SIDE side)
    {
        if(painterIsMovingNow)
        {
            return;
        }
        TileController lastTileToMove = null;
        bool moveTillEnd = true;

        int cur_x = painter.x_pos;
        int cur_z = painter.z_pos;

        TileController tmp_tile = null;

        int count = 0;

        float rot = 0;

        List<TileController> tilesToPaint = new List<TileController>();

        // Painted cells are not walls, so the painter passes over them and paints them again.
        while (moveTillEnd)
        {
            if (side == MOVE_SIDE.UP)
            {
                cur_z++;

                // Only the roller is turned to face the direction; other characters keep rot at 0
                // and are turned to yaw 0.
                if (painterController.charType == Var.CHARACTER_TYPE.ROLLER)
                {
                    rot = -90;
                }
            }else if (side == MOVE_SIDE.DOWN)
            {
                cur_z--;
                if (painterController.charType == Var.CHARACTER_TYPE.ROLLER)
                {
                    rot = 90;
                }
            }else if (side == MOVE_SIDE.LEFT)
            {
                cur_x--;
                if (painterController.charType == Var.CHARACTER_TYPE.ROLLER)
                {
                    rot = 180;
                }
            }
            else if (side == MOVE_SIDE.RIGHT)
            {
                cur_x++;
                if (painterController.charType == Var.CHARACTER_TYPE.ROLLER)
                {
                    rot = 0;
                }
            }

            // count includes the final blocked step: three free cells then a wall give count 4.
            count++;
            var tile = GetTile(cur_x, cur_z);

			if (tile )
			{
				if (!tile.isUsed)
				{
					tmp_tile = tile;
                    tilesToPaint.Add(tile);
                }
				else
				{
					moveTillEnd = false;
				}
			}
			else
			{
				moveTillEnd = false;
			}
        }

        if(tmp_tile != null)
        {
            lastTileToMove = tmp_tile;
        }

        if (lastTileToMove != null)
        {
            if(onSuccessMovement != null)
            {
                onSuccessMovement(side);
            }
            SoundSingleton.Instance.playSound("paint_" + Random.Range(1, 7), false, 7);

            // Kills the previous turn tween so turns do not overlap.
            DOTween.Kill(22123);

            painter.transform.DOLocalRotateQuaternion(Quaternion.Euler(0, rot, 0), 0.1f).SetEase(Ease.InOutSine, 1, 2.3f).SetId(22123);

            painterIsMovingNow = true;
            var positionToGo = new Vector3(lastTileToMove.transform.localPosition.x, painter.transform.localPosition.y, lastTileToMove.transform.localPosition.z);
            // 35 ms per step; with count 4 the move lasts 0.14 s.
            float duration = 35f / 1000;

            var finishedDuration = duration * count;

            Sequence painterSequence = DOTween.Sequence();
            painterSequence.Append(painter.transform.DOLocalMove(positionToGo, finishedDuration));
            painterSequence.AppendCallback(delegate
            {
                painterIsMovingNow = false;

                painter.x_pos = lastTileToMove.x_pos;
                painter.z_pos = lastTileToMove.z_pos;

                // The landing bounce is skipped once the board is completed.
                if (!boardCompleted)
                {
                    DOTween.Kill(2221113);

                    float landingScale = 1.15f;

                    painter.transform.localScale = new Vector3(landingScale, landingScale, landingScale);
                    painter.transform.DOScale(new Vector3(1, 1, 1), 0.4f).SetEase(Ease.OutElastic, 1, 0.25f).SetId(2221113);
                }

            });


            for(int i = 0; i < tilesToPaint.Count; i++)
            {
                TileController tileToPaint = tilesToPaint[i];

                Sequence paintSequence = DOTween.Sequence();

                // Each cell is painted as the painter reaches it: the third cell (i = 2) at 0.07
                // s.
                paintSequence.AppendInterval(duration * i);

                paintSequence.AppendCallback(delegate
                {
                    tileToPaint.isPainted = true;
                    tileToPaint.MoveTriggerThis();
                    PaintTile(tileToPaint);

                });

            }

        }else
        {
            if(onFailedMovement != null)
            {
                onFailedMovement(side);
            }
        }
    }

    public void PaintTile(TileController tile)
    {
        tile.GetComponent<MeshRenderer>().material.color = Var.getWallColor(painterController.paintType);
    }

    /// <summary>
    /// Linear search over all tiles; it returns null for coordinates off the board, which
    /// MovePainter uses as its edge test.
    /// </summary>
    public TileController GetTile(int x, int y)
    {
        for(int i = 0;i<tiles.Count; i++)
        {
            var tile = tiles[i];

            if(tile.x_pos == x && tile.z_pos == y)
            {
                return tile;
            }
        }
        return null;
    }
}
