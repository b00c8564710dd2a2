/*
 * Spawns new merge items into empty slots on a countdown, usually inside a box. Update runs the
 * timer only while the tutorial is not blocking. When the timer reaches zero and a slot is free,
 * it picks a level, spawns the item, and resets the timer to a delay that grows with the highest
 * level created. SpawnMergeItem also places an item directly in a given slot.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    [SerializeField] GameObject spawnCharacterPrefab;
    [SerializeField] GameObject boxPrefab;

    /// <summary>
    /// Base delay in seconds; SpawnTimeForLevel adds the highest level created to it.
    /// </summary>
    [SerializeField] float maxToNextSpawn = 5;

    /// <summary>
    /// Seconds left until the next spawn. It keeps falling below zero while every slot is full, so
    /// a spawn happens on the first frame a slot frees up.
    /// </summary>
    float timeToSpawn = 1;

    public float SpawnTimeForLevel
    {
        get
        {
            if (Core_Merge.GameConfig.QuickSpawn)
            {
                return 2;
            }
            else
            {
                // Example: with the default of 5 and a highest level of 3, the next spawn comes
                // after 8 seconds.
                return maxToNextSpawn + Core_Merge.UnlockManager.HighestLevelCreated;
            }
        }
    }

    void Start()
    {
        // A new game spawns its first item after one second instead of the full delay.
        if (Core_Merge.SaveLoad.IsANewGame == true)
        {
            timeToSpawn = 1f;
        }
        else
        {
            timeToSpawn = SpawnTimeForLevel;
        }
    }

    void Update()
    {
            if (Core_Merge.TutorialManager.WaitForTutorial)
            {
                return;
            }
            timeToSpawn -= Time.deltaTime;

        if (timeToSpawn <= 0 && Core_Merge.SlotManager.IsEmptySlot())
        {
            int levelToSpawn = ChooseCharacterToSpawn();
            ChooseRandomSlotAndSpawnMergeItem(levelToSpawn, true);

            // Clunky but required for this game, don't want the ding to play for pre-unboxed cars
            if (Core_Map.ScreenManager.activeLocation == Location.Track)
            {
                Core_Audio.SFX.BoxSpawn();
            }
            timeToSpawn = SpawnTimeForLevel;
        }
    }

    public void ChooseRandomSlotAndSpawnMergeItem(int level, bool isInBox)
    {
        Slot emptySlot = Core_Merge.SlotManager.GetEmptySlot();
        SpawnMergeItem(emptySlot, level, isInBox);
    }

    public void SpawnMergeItem(Slot slot, int level, bool isInBox)
    {
        GameObject newCharacter = Instantiate(spawnCharacterPrefab);

        // A boxed item starts inactive, and the box is parented to the slot at its origin with
        // scale one; the slot keeps a reference to the box.
        if (isInBox)
        {
            GameObject box = Instantiate(boxPrefab);
            box.transform.SetParent(slot.transform);
            box.transform.localPosition = Vector3.zero;
            box.transform.localScale = Vector3.one;
            slot.AssignBox(box.GetComponent<Box>());
            newCharacter.SetActive(false);
        }
        else
        {
            MergeItem mergeItem = newCharacter.GetComponent<MergeItem>();
            mergeItem.UnboxAnimation();
        }

        Core_Merge.CharacterManager.AddCharacter(newCharacter, level, slot);
    }

    int ChooseCharacterToSpawn()
    {
        int baseLevel = 0;
        int higherLevel = 0;

        // Spawn levels trail the best level created. The base level is 7 below it and never below
        // 0, and once the best level is above 4 the alternative is one higher than the base.
        if (Core_Merge.UnlockManager.HighestLevelCreated > 7)
        {
            baseLevel = Core_Merge.UnlockManager.HighestLevelCreated - 7;
        }
        if (Core_Merge.UnlockManager.HighestLevelCreated > 4)
        {
            higherLevel = baseLevel + 1;
        }

        // Range(0, 100) gives 0–99, so 31–99 (69%) picks the base level and 0–30 (31%) the higher
        // one. Example: a highest level of 10 gives 3 or 4, and a highest level of 3 gives 0
        // either way.
        int randNum = Random.Range(0, 100);
        if (randNum > 30)
        {
            return baseLevel;
        }
        return higherLevel;
    }
}
