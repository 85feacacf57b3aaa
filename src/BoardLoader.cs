/*
 * Builds the opening board for a level and plays its drop-in animation. GenerateStartBoard fills
 * every grid cell with tiles rolled from the level's chart, rejecting Wild tiles and any tile that
 * would complete a match. It then lifts each placed tile above its spot and tweens it back down.
 * Input stays disabled until a timed coroutine re-enables it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class BoardLoader : MonoBehaviour 
{
    public TheGrid _gridToManipulate;
    public TileGenerator tileGenerator;
    public EventPublisher _theEventPublisher;

    public void GenerateStartBoard(Level _currentLevel)
    {
        _gridToManipulate.LoadForLevel(_currentLevel);
        
        // One counter covers the whole board, not each cell. After more than 800 rejections in
        // total, the method pauses the editor and returns with the board only partly filled,
        // skipping the animation.
        int failedAttempts = 0;
        for (int i = 0; i < _gridToManipulate.XSize; i++)
        {
            for (int j = 0; j < _gridToManipulate.YSize; j++)
            {
                GridObject newTile = tileGenerator.CreateNewTile( _currentLevel.GetRollChart());
                if (newTile.breaky.BlockType == BlockType.Wild)
                {
                    // Rejected tiles go back to the pool. Decrementing j makes the loop roll the
                    // same cell again.
                    ObjectBroker.Get().TilePool.ReturnToPool(newTile.breaky);
                    failedAttempts++;
                    if (failedAttempts > 800)
                    {
                        Debug.Log("Couldnt Creater a board with no matches. something has gone wrong");
                        Debug.Break();
                        return;
                    }
                    j--;
                    continue;
                }

                if (_gridToManipulate.WouldCreateMatch(newTile, i, j))
                {
                    ObjectBroker.Get().TilePool.ReturnToPool(newTile.breaky);
                    failedAttempts++;
                    if (failedAttempts > 800)
                    {
                        Debug.Log("Couldnt Creater a board with no matches. something has gone wrong");
                        Debug.Break();
                        return;
                    }
                    j--;
                    continue;
                }

                _gridToManipulate.AddAtPosition(newTile, i, j);
            }
        }

        _theEventPublisher.FireDisableInput();

        float lowerArenaZ = 160f;

        for (int i = 0; i < _gridToManipulate.XSize; i++)
        {
            for (int j = 0; j < _gridToManipulate.YSize; j++)
            {
                GridObject newTile = _gridToManipulate._gridArray[i, j];
                Vector3 originalPosition = newTile.transform.position;
                // Higher rows start higher. Each tile is lifted by the cell height, plus 30 per
                // row index, plus 160, plus a random wobble of up to 20 either way. For example,
                // row 2 with a cell height of 40 is raised about 40 + 60 + 160.
                float stagger = _gridToManipulate._cellSize.y + 30f*j;
                float randomWobble = UnityEngine.Random.Range(-20f, 20f);
                float height = originalPosition.y + stagger + lowerArenaZ + randomWobble;
                newTile.transform.position = new Vector3(originalPosition.x, height,originalPosition.z);

                iTween.MoveTo(newTile.gameObject, iTween.Hash(
                    "speed", 280f,
                    "delay", 0.1f,
                    "position", originalPosition,
                    "easetype", iTween.EaseType.easeInQuad,
                    "oncomplete", "TileInCorrectPlace",
                    "oncompletetarget", this.gameObject
                    ));

            }
            // This coroutine is started once per column, so several 2.1 s timers run, and each
            // fires the enable-input event.
            StartCoroutine(ReenableInputAfterStartJuice());
        }
    }

    internal void GeneratePuzzleBoard()
    {
        // A puzzle board uses the default level built from this tile generator.
        this.GenerateStartBoard(Level.GetDefault(tileGenerator,null, null));
    }


    IEnumerator ReenableInputAfterStartJuice()
    {
        yield return new WaitForSeconds(2.1f);
        _theEventPublisher.FireEnableInput();
    }



    /// <summary>
    /// iTween calls this when each tile lands, so every tile plays its own click.
    /// </summary>
    public void TileInCorrectPlace()
    {
        Jukebox.Get().PlayTileClick();
    }
}
