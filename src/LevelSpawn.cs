/*
 * Builds a vertical track once at Start from the level array that LevelEditor supplies. Each array
 * entry places one road piece at a running (xPos, yPos) cursor. The piece just placed, held in
 * lastRoad, then gets ground sprites, a possible tree, and later a possible obstacle and enemy.
 * Every piece also goes into allRoads, which Update and currentRoad search for the road just above
 * a given height. When the loop ends, two energy pickups are placed using the road named "finish",
 * and that object is passed to the sibling Game component's StartGame. Update tracks nothing until
 * SetPlayer has been called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelSpawn : MonoBehaviour
{
    /// <summary>
    /// Layout codes, one per road piece. 0 is the straight piece that can become the finish, 1 is
    /// another straight, 2 is a curve that shifts the track left and 3 a curve that shifts it
    /// right. Any other value spawns nothing, yet the loop still adds and decorates the previous
    /// lastRoad again.
    /// </summary>
    public int[] currentLevelEditor;
    int whichGround;
    int whichRoadGround;
    public GameObject[] roadNormals;
    public GameObject[] roadLavas;
    public GameObject[] roadTrees;
    public GameObject[] roadObstacles;
    public GameObject[] enemys;
    public Sprite[] groundNormals;
    public Sprite[] groundLavas;
    public GameObject roadSign;
    public GameObject energyPrefab;

    /// <summary>
    /// Spawn cursor. Start resets it to (0, -8.87), and every spawned piece moves it upward.
    /// </summary>
    public float xPos;
    public float yPos;

    /// <summary>
    /// Most recently spawned road. ChangeGrounds, SpawnTree, SpawnObstacle and SpawnEnemys all act
    /// on it.
    /// </summary>
    GameObject lastRoad;
    GameObject obstacle;

    /// <summary>
    /// Filled in spawn order. Each piece raises yPos, so the list also runs from low y to high y.
    /// </summary>
    public List<GameObject> allRoads;

    public GameObject currentWay;

    GameObject player;

    void Start()
    {
        // These values must be read before SpawnRoads, which depends on all three.
        currentLevelEditor = LevelEditor.getLevelArray();
        whichRoadGround = LevelEditor.getRoadGround();
        whichGround = LevelEditor.getGround();

        xPos = 0;
        yPos = -8.87f;

        allRoads = new List<GameObject>();

        SpawnRoads();


    }

    public void SetPlayer(GameObject p)
    {
        player = p;
    }


    /// <summary>
    /// Every frame this scans all roads and keeps the last one whose y lies in [playerY, playerY +
    /// 0.4]. If nothing matches, currentWay keeps its previous value.
    /// </summary>
    private void Update()
    {
        if (player != null)
        {
            for (var i = 0; i < allRoads.Count; i++)
            {
                if (allRoads[i].transform.position.y >= player.GetComponent<Rigidbody2D>().position.y)
                {
                    //yol oyuncunun y pozisyonundan büyük
                    if (allRoads[i].transform.position.y <= player.GetComponent<Rigidbody2D>().position.y + 0.4f)
                    {
                        currentWay = allRoads[i];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the first road whose y lies in [carYPos, carYPos + 0.4], or null. Example: with
    /// roads at 2.0, 3.2 and 5.2, a carYPos of 3.0 returns the road at 3.2, while 3.5 gives the
    /// window [3.5, 3.9] and returns null.
    /// </summary>
    public GameObject currentRoad(float carYPos)
    {
        for (var i = 0; i < allRoads.Count; i++)
        {
            if (allRoads[i].transform.position.y >= carYPos)
            {
                //yol oyuncunun y pozisyonundan büyük
                if (allRoads[i].transform.position.y <= carYPos + 0.4f)
                {
                    return allRoads[i];
                }
            }

        }
        return null;
    }

    void SpawnRoads()
    {
        for (int i = 0; i < currentLevelEditor.Length; i++)
        {
            if (currentLevelEditor[i] == 0)
            {

                // whichRoadGround 0 picks from roadNormals. Any other value picks the same index
                // from roadLavas.
                if (whichRoadGround == 0)
                {
                    lastRoad = Instantiate(roadNormals[0], new Vector2(xPos, yPos), Quaternion.identity);
                }
                else
                {
                    lastRoad = Instantiate(roadLavas[0], new Vector2(xPos, yPos), Quaternion.identity);
                }

                // A straight piece raises the cursor by 3.195, while a curve below raises it by
                // 6.393.
                yPos += 3.195f;

                // Every code-0 piece after index 3 is named "finish", and GameObject.Find looks up
                // that name after the loop.
                if (i > 3)
                {
                    lastRoad.name = "finish";
                }

            }
            else if (currentLevelEditor[i] == 1)
            {
                if (whichRoadGround == 0)
                {
                    lastRoad = Instantiate(roadNormals[1], new Vector2(xPos, yPos), Quaternion.identity);
                }
                else
                {
                    lastRoad = Instantiate(roadLavas[1], new Vector2(xPos, yPos), Quaternion.identity);
                }
                yPos += 3.195f;
            }
            else if (currentLevelEditor[i] == 2)
            {
                // A left curve is placed 0.3 left of the cursor and then moves the cursor another
                // 0.9, so it shifts 1.2 in total. Example: xPos 0 places the piece at -0.3, and
                // the cursor ends at -1.2.
                xPos -= 0.3f;
                if (whichRoadGround == 0)
                {
                    lastRoad = Instantiate(roadNormals[2], new Vector2(xPos, yPos), Quaternion.identity);
                }
                else
                {
                    lastRoad = Instantiate(roadLavas[2], new Vector2(xPos, yPos), Quaternion.identity);
                }

                xPos -= 0.9f;
                yPos += 6.393f;
                // The new piece is not in allRoads yet, so SpawnSign's Count-2 refers to the piece
                // two places before it. The sign is placed 2 units left of that piece here, and 2
                // units right of it in the mirrored case below.
                SpawnSign(2f);
            }
            else if (currentLevelEditor[i] == 3)
            {
                xPos += 0.3f;

                if (whichRoadGround == 0)
                {
                    lastRoad = Instantiate(roadNormals[3], new Vector2(xPos, yPos), Quaternion.identity);
                }
                else
                {
                    lastRoad = Instantiate(roadLavas[3], new Vector2(xPos, yPos), Quaternion.identity);
                }
                xPos += 0.9f;
                yPos += 6.393f;
                SpawnSign(-2f);
            }

            allRoads.Add(lastRoad);

            allRoads.OrderBy(x => x.transform.position.y).ToList();

            // Ground sprites and the tree are applied to every piece. Obstacles and enemies wait
            // until enough roads exist.
            ChangeGrounds();

            SpawnTree();

            // Obstacles are attempted only once more than four roads exist, at a random local
            // offset of up to ±0.4 on each axis.
            if (allRoads.Count > 4)
            {
                //Spawn Obstacle

                SpawnObstacle(new Vector2(UnityEngine.Random.Range(-0.4f, 0.4f), UnityEngine.Random.Range(-0.4f, 0.4f)));
            }

            // Once more than five roads exist, half of the pieces get one enemy.
            if (allRoads.Count > 5)
            {
                //Spawn Enemy

                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    //%50 İhtimalle yol düşmanı spawn olsun
                    SpawnEnemys();
                }
            }
        }

        GameObject finishLine = GameObject.Find("finish");

        for (var i = 0; i < allRoads.Count; i++)
        {
            // Finds the first road whose y lies strictly between finishY/3 and finishY/3 + 10.
            // Example: a finish at y 90 gives the window (30, 40). The first energy pickup goes at
            // that road's height, the second at the height of the road 25 entries later, both at
            // the finish line's x.
            if (allRoads[i].transform.position.y > finishLine.transform.position.y / 3)
            {
                if (allRoads[i].transform.position.y < finishLine.transform.position.y / 3 + 10)
                {
                    Instantiate(energyPrefab, new Vector2(finishLine.transform.position.x, allRoads[i].transform.position.y), Quaternion.identity);
                    Instantiate(energyPrefab, new Vector2(finishLine.transform.position.x, allRoads[i + 25].transform.position.y), Quaternion.identity);

                    break;
                }
            }
        }

        // Track generation is complete here, so the game starts with the finish object.
        GetComponent<Game>().StartGame(finishLine);
    }

    /// <summary>
    /// randEnemy 0 (one chance in three) spawns enemys[2]. Otherwise enemys[0] or enemys[1] is
    /// picked evenly. The enemy goes in one of three lanes, 0.8 left, centre or 0.8 right of
    /// lastRoad, at its height.
    /// </summary>
    void SpawnEnemys()
    {
        int randEnemy = UnityEngine.Random.Range(0, 3);

        float[] enemyXPos = { lastRoad.transform.position.x - 0.8f, lastRoad.transform.position.x, lastRoad.transform.position.x + 0.8f };

        if (randEnemy == 0)
        {
            Instantiate(enemys[2], new Vector2(enemyXPos[UnityEngine.Random.Range(0, 3)], lastRoad.transform.position.y), Quaternion.identity);
        }
        else
        {
            Instantiate(enemys[UnityEngine.Random.Range(0, 2)], new Vector2(enemyXPos[UnityEngine.Random.Range(0, 3)], lastRoad.transform.position.y), Quaternion.identity);
        }
    }

    /// <summary>
    /// Swaps the sprite on each direct child of lastRoad whose name contains "ground". whichGround
    /// picks the index within the normal or lava sprite array.
    /// </summary>
    void ChangeGrounds()
    {
        if (whichRoadGround == 0)
        {
            foreach (Transform child in lastRoad.transform)
            {
                if (child.name.Contains("ground"))
                {
                    child.GetComponent<SpriteRenderer>().sprite = groundNormals[whichGround];
                }
            }
        }
        else
        {
            foreach (Transform child in lastRoad.transform)
            {
                if (child.name.Contains("ground"))
                {
                    child.GetComponent<SpriteRenderer>().sprite = groundLavas[whichGround];
                }
            }
        }
    }

    void SpawnSign(float extraX)
    {
        Instantiate(roadSign, new Vector2(allRoads[allRoads.Count -2].transform.position.x - extraX, allRoads[allRoads.Count - 2].transform.position.y), Quaternion.identity);
    }

    /// <summary>
    /// Values 2 or 3 out of 0–3 give a tree half the time. The tree prefab index runs 0–11, so
    /// roadTrees needs at least 12 entries. The tree is parented to the road before its
    /// localPosition is set, so the offsets are relative to the road.
    /// </summary>
    void SpawnTree()
    {
        int randTree = UnityEngine.Random.Range(0, 4);

        if (randTree == 2 || randTree == 3)
        {
            GameObject tree = Instantiate(roadTrees[UnityEngine.Random.Range(0, 12)], Vector2.zero, Quaternion.identity);
            tree.transform.parent = lastRoad.transform;

            // treeSide 0 or 2 (two chances in three) puts the tree on the left band from -1.4 to
            // -0.8. Only 1 puts it on the right band from 0.8 to 1.4.
            int treeSide = UnityEngine.Random.Range(0, 3);

            if (treeSide == 0 || treeSide == 2)
            {
                tree.transform.localPosition = new Vector2(UnityEngine.Random.Range(-1.4f, -0.8f), UnityEngine.Random.Range(-0.5f, 0.5f));
            }
            else
            {
                tree.transform.localPosition = new Vector2(UnityEngine.Random.Range(0.8f, 1.4f), UnityEngine.Random.Range(-0.5f, 0.5f));
            }
        }
    }

    void SpawnObstacle(Vector2 obstaclePosition)
    {
        // Only the value 1 out of 0–10 passes, so about one piece in eleven gets an obstacle.
        if (UnityEngine.Random.Range(0, 11) == 1)
        {
            int rand = UnityEngine.Random.Range(0, 3);
            if (whichRoadGround == 0)
            {

                obstacle = Instantiate(roadObstacles[rand], Vector2.zero, Quaternion.identity);

            }
            else
            {
                // On lava ground, index 0 is replaced by roadObstacles[3], so the lava set uses
                // indices 1, 2 and 3.
                if (rand == 0)
                {
                    obstacle = Instantiate(roadObstacles[3], Vector2.zero, Quaternion.identity);
                }
                else
                {
                    obstacle = Instantiate(roadObstacles[rand], Vector2.zero, Quaternion.identity);
                }
            }
            obstacle.transform.parent = lastRoad.transform;
            obstacle.transform.localPosition = obstaclePosition;

            // Instantiated copies keep the prefab name plus "(Clone)", so this matches the
            // Obstacle4 prefab and centres it on the road, overriding the random offset.
            if (obstacle.name.Contains("Obstacle4"))
            {
                obstacle.transform.localPosition = Vector2.zero;

            }
        }
    }
}
