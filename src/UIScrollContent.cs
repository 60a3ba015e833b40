/*
 * Sizes the map scroll content to the number of map screens for the configured package: Start
 * takes a map count from the first matching Configure package check, multiplies it by the height
 * of one map and sets the RectTransform to 720 wide and that total minus 200 high.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIScrollContent : MonoBehaviour
{
    /// <summary>
    /// Height in UI units of one map screen.
    /// </summary>
    private const int SINGLE_MAP_HEIGHT = 872;

    private const int ANIMAL_LIKE_MAP_COUNT = 30;
    private const int COOKIE_LIKE_MAP_COUNT = 28;
    private const int KITCHEN_LICK_MAP_COUNT = 37;
    private const int SUSHI_LIKE_MAP_COUNT = 36;
    private const int TOY_LIKE_MAP_COUNT = 33;

    public GameObject ContentObject;
    /// <summary>
    /// If no package check matches, the inspector value is kept.
    /// </summary>
    public int mapSize;

    private List<string> happyBombImagePaths = new List<string>() {
    "bigmap_1", "bigmap_2", "bigmap_3", "bigmap_4","bigmap_5","bigmap_6",
    "bigmap_7", "bigmap_8", "bigmap_9", "bigmap_10","bigmap_11","bigmap_1",  "bigmap_2", "bigmap_3",
    "bigmap_4", "bigmap_5", "bigmap_6", "bigmap_7"
    };


    private List<string> cookieImagePaths = new List<string>() {
    "bigmap_1", "bigmap_2", "bigmap_3", "bigmap_4","bigmap_5","bigmap_6",
    "bigmap_7", "bigmap_8", "bigmap_9", "bigmap_10","bigmap_11","bigmap_1", "bigmap_2", "bigmap_3",
    "bigmap_4", "bigmap_5", "bigmap_6", "bigmap_7", "bigmap_8", "bigmap_9", "bigmap_10","bigmap_11"
    };

    // Use this for initialization
    void Start()
    {
        float height = 0;

		// Checks run in this order and the first match wins, so a configuration matching two
		// packages gets the earlier count.
		if(Configure.instance.isHappyBombLickPackage()){
        	mapSize = ANIMAL_LIKE_MAP_COUNT;
		}else if(Configure.instance.isKitchenLikePackage()){
        	mapSize = KITCHEN_LICK_MAP_COUNT;
		}else if(Configure.instance.isCookieLikePackage()){
        	mapSize = COOKIE_LIKE_MAP_COUNT;
		}else if(Configure.instance.isSushiLikePakcage()){
        	mapSize = SUSHI_LIKE_MAP_COUNT;
		}else if(Configure.instance.isToyLickPackage()){
        	mapSize = TOY_LIKE_MAP_COUNT;
		}

        print("map size:"+mapSize);

        // Adds SINGLE_MAP_HEIGHT once per map, the same as mapSize times 872; e.g. 30 maps give
        // 26160.
        for (int i = 0; i < mapSize; i++)
        {
            height += SINGLE_MAP_HEIGHT;
        }

        // The 200 trim turns 26160 into 25960 for 30 maps; a mapSize of 0 gives a height of -200.
        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector3(720, height - 200, 0);
    }
}
