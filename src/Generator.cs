/*
 * Spawns food, obstacles and a finish line ahead of the player, and leapfrogs two floor platforms
 * forward as the player advances. A shared cursor transform moves along z and each spawned piece
 * is placed at it. Food moves the cursor by its own distance, and an obstacle moves it by half the
 * last food's distance plus 1. New pieces spawn only while the "Objects" parent holds no more than
 * nObjectsLive children. Once LevelAim reports the level complete, one finish prefab is placed and
 * all further spawning stops.
 */
using UnityEngine;

public class Generator : MonoBehaviour
{
    public GameObject[] obstacles;
    public GameObject finishPrefab;
    public Transform sPosition;
    public Transform player;
    public float dBetweenObjects;
    public int nObjectsLive;
    Transform _cPosition;

    const float dBetweenObstacles = 1.8f;
    Transform _platform1, _platform2;

    bool _isPlatform1;
    bool isObstacleGenerated;
    float _pLength;

    SliceableData lGeneratedObject;
    bool stopSpawning;

    void Start()
    {
        // Transform is a reference type, so moving the cursor also moves the sPosition object in
        // the scene.
        _cPosition = sPosition;
        _isPlatform1 = true;
        _platform1 = GameObject.Find("Platform1").transform;
        _platform2 = GameObject.Find("Platform2").transform;
        // This is the z gap between the two platforms, taken to be one platform's length. Each
        // platform later jumps forward by twice this gap.
        _pLength = _platform2.position.z - _platform1.position.z;
        player = GameObject.Find("Player").transform;
        stopSpawning = false;
    }

    void Update()
    {
        GenerateLevel();
    }


    void GenerateLevel()
    {
        // rnd is 0 to 9, so values 0 to 6 (7 in 10) spawn food and 7 to 9 try an obstacle. The
        // flag stops two obstacles in a row, because the next obstacle waits until food has
        // spawned again.
        int rnd = Random.Range(0, 10);
        if (GameObject.Find("Objects").transform.childCount <= nObjectsLive)
        {
            if (rnd < 7)
            {
                GenerateObjects();
                isObstacleGenerated = false;
            }
            else if (!isObstacleGenerated)
            {
                GenerateObstacle();
                // The flag is set even when GenerateObstacle returns early, for example before any
                // food has spawned.
                isObstacleGenerated = true;
            }
        }

        GeneratePlatforms();
    }

    void GenerateObjects()
    {
        if (stopSpawning)
            return;

        if (LevelAim.Instance.Complete)
        {
            // The finish goes 4 units past the cursor, and its x is then forced to 0 so it is
            // centered.
            _cPosition.position = new Vector3(_cPosition.position.x, _cPosition.position.y, _cPosition.position.z + 4);
            GameObject finish = Instantiate(finishPrefab, _cPosition.position, Quaternion.identity);
            finish.transform.position = new Vector3(0, finish.transform.position.y, finish.transform.position.z);
            stopSpawning = true;
        }
        else
        {
            int rnd = Random.Range(0, Assets.Instance.UnlockedFood.Count);
            // The piece is cast to SliceableData to read its spacing. With a distance of 3 and the
            // cursor at z 20, the food spawns at z 23.
            _cPosition.position = new Vector3(_cPosition.position.x, _cPosition.position.y, _cPosition.position.z + ((SliceableData)Assets.Instance.UnlockedFood[rnd]).distance);

            GameObject FoodInGame = Instantiate(Assets.Instance.UnlockedFood[rnd].Prefab, _cPosition.position, Quaternion.identity);

            // Unity names a spawned copy after its prefab plus "(Clone)", so only Meat instances
            // are turned 90 degrees about y.
            if (FoodInGame.gameObject.name == "Meat(Clone)")
            {
                FoodInGame.transform.Rotate(0, 90, 0);
            }

            FoodInGame.transform.parent = GameObject.Find("Objects").transform;
            // GenerateObstacle uses this last food for its spacing.
            lGeneratedObject = (SliceableData)Assets.Instance.UnlockedFood[rnd];
        }
    }

    void GeneratePlatforms()
    {
        // Example: platforms at z 0 and 50 give a length of 50. When the player passes 0 + 25 + 10
        // = 35, platform1 jumps to 100. When the player passes 50 + 25 + 10 = 85, platform2 jumps
        // to 150. The platforms take turns.
        if (_isPlatform1 && player.position.z > _platform1.position.z + _pLength / 2 + 10f)
        {
            _platform1.position = new Vector3(_platform1.position.x, _platform1.position.y, _platform1.position.z + 2 * _pLength);
            _isPlatform1 = false;
        }
        else if (!_isPlatform1 && player.position.z > _platform2.position.z + _pLength / 2 + 10f)
        {
            _platform2.position = new Vector3(_platform2.position.x, _platform2.position.y, _platform2.position.z + 2 * _pLength);
            _isPlatform1 = true;
        }
    }

    void GenerateObstacle()
    {
        if (stopSpawning || lGeneratedObject == null)
            return;

        int randomObstacle = Random.Range(0, obstacles.Length);

        // The obstacle first appears at the generator's own position and is moved to the cursor
        // two lines below.
        GameObject obstacle = Instantiate(obstacles[randomObstacle], transform.position, Quaternion.identity);

        // After food with a distance of 4, the cursor moves 4 / 2 + 1 = 3 units.
        _cPosition.position = new Vector3(_cPosition.position.x, _cPosition.position.y, _cPosition.position.z + lGeneratedObject.distance / 2 + 1f);
        obstacle.transform.position = new Vector3(0, _cPosition.position.y, _cPosition.position.z);

        obstacle.transform.parent = GameObject.Find("Objects").transform;
    }
}
