/*
 * Tracks which objectives of the current pool have not been handed out yet, and saves and restores
 * each objective's state through PlayerPrefs. Start reads the saved pool index and groups that
 * pool's fourteen kinds into allObjectives. It then runs InitializeObjectives on a first launch or
 * LoadObjectives on later launches. Both coroutines build remainingObjectives, the per-kind lists
 * of entries whose progress is zero, fire OnGetRemainingObjectivesFinished and only then set
 * isInitialized, which gates saving on pause and quit. ObjectivesSelector draws from
 * remainingObjectives and calls RemoveSelectedObjective, which moves on to the next pool once
 * every remaining entry has been taken. A kind's list position doubles as its ObjectiveType value,
 * so the kind order must be the same in every method here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Probinsyano2
{
    public class ObjectivesHolder : MonoBehaviour
    {
        //This script essentially handles the objectives that hasn't been used yet
        //And when there are no more objectives to select, the cycle changes pools
        #region Initializer Variables
        [SerializeField] private List<ObjectivesPoolData> objectivePools;
        /// <summary>
        /// Fired once the remaining lists are ready, after the first-launch save or the load has
        /// finished. It runs just before isInitialized turns true, so saving on pause or quit is
        /// still off while listeners run.
        /// </summary>
        [SerializeField] private UnityEvent OnGetRemainingObjectivesFinished;
        #endregion

        #region Private Class Variables
        /// <summary>
        /// One list per kind, at the same position as in allObjectives and in the saved keys. Each
        /// list holds references to the pool's own ObjectiveData objects, which are class instances
        /// because their fields are assigned through list indexing, so ObjectivesSelector hands out
        /// those same objects.
        /// </summary>
        public List<List<ObjectiveData>> remainingObjectives;
        /// <summary>
        /// Kind indices that can still be picked. ObjectivesSelector copies this list and removes
        /// the kinds already in use before drawing one at random. A kind leaves this list when its
        /// remaining list becomes empty.
        /// </summary>
        public List<int> remainingObjectiveTypes;
        /// <summary>
        /// Index into objectivePools, stored under ObjectivesCurrentPool so a later session resumes
        /// on the same pool. After the last pool is used up it holds objectivePools.Count.
        /// </summary>
        private int currentPool;
        /// <summary>
        /// Total number of zero-progress entries across all kinds of the current pool.
        /// GetRemainingObjectives only adds to it and RemoveSelectedObjective subtracts from it,
        /// and reaching zero triggers the pool switch.
        /// </summary>
        private int remainingObjectivesCount;
        /// <summary>
        /// Every entry of the current pool grouped by kind, whatever its progress. SaveObjectives
        /// writes from this list, so entries that are in progress or completed are stored too.
        /// </summary>
        private List<List<ObjectiveData>> allObjectives;
        /// <summary>
        /// Stays false until the init or load coroutine ends. While it is false, pause and quit
        /// write nothing, so a save cannot replace the stored progress with values that have not
        /// been loaded back yet.
        /// </summary>
        private bool isInitialized;
        #endregion

        #region Private Class Functions
        /// <summary>
        /// The order matters here: the type list and pool index come first, then allObjectives,
        /// because both coroutines and SaveObjectives use allObjectives.
        /// </summary>
        private void Start()
        {
            remainingObjectives = new List<List<ObjectiveData>>();
            // Starts with every kind selectable; LoadObjectives later drops the kinds with nothing
            // left.
            ResetRemainingObjectiveTypes();

            // 0 is passed as the default, so a first launch starts on the first pool.
            currentPool = PlayerPrefsPlus.GetInt("ObjectivesCurrentPool", 0);

            // GetRemainingObjectives only adds to this count, so it has to start at zero before
            // the first build.
            remainingObjectivesCount = 0;
            isInitialized = false;

            // This has to run before any save. LoadObjectives later writes into the same
            // ObjectiveData objects this list refers to, so allObjectives sees the restored values
            // without being rebuilt.
            GetAllObjectives(currentPool);

            // The AP2_ObjectivesInitialized flag is set only at the end of InitializeObjectives.
            // If the app closes during its waits, the next launch runs the first-launch path
            // again. The flag has only two outcomes, so exactly one coroutine starts.
            if (PlayerPrefsPlus.GetBool("AP2_ObjectivesInitialized", false) == false)
            {
                StartCoroutine(InitializeObjectives());
            }
            else if (PlayerPrefsPlus.GetBool("AP2_ObjectivesInitialized", false) == true)
            {
                StartCoroutine(LoadObjectives());
            }
        }

        /// <summary>
        /// Saves only when entering pause, not on resume, and only after setup has finished.
        /// </summary>
        private void OnApplicationPause(bool isPaused)
        {
            if (!isInitialized)
            {
                return;
            }

            if (isPaused)
            {
                SaveObjectives();
            }
        }

        /// <summary>
        /// Quit saves as well, so progress made since the last pause is kept.
        /// </summary>
        private void OnApplicationQuit()
        {
            if (!isInitialized)
            {
                return;
            }

            SaveObjectives();
        }

        /// <summary>
        /// First-launch path. It builds the remaining lists from the pool's values as set up,
        /// writes each kind's state to PlayerPrefs, then sets the flag so later launches take
        /// LoadObjectives.
        /// </summary>
        private IEnumerator InitializeObjectives()
        {
            GetRemainingObjectives(currentPool);

            // The three-second and two-second waits use scaled time and hold back the event by at
            // least five seconds in total.
            yield return new WaitForSeconds(3f);

            for (int i = 0; i < remainingObjectives.Count; i++)
            {
                // The key is the kind's index, a space, the category of the kind's first entry,
                // then " Objectives". It has to match the fixed key that UpdateObjectivesInPool
                // reads for that index. Reading [0] requires every kind list to hold at least one
                // entry.
                PlayerPrefs.SetString(i.ToString() + " " + remainingObjectives[i][0].category + " Objectives", SerializeObjective(remainingObjectives[i]));
            }

            yield return new WaitForSeconds(2f);

            PlayerPrefsPlus.SetBool("AP2_ObjectivesInitialized", true);

            OnGetRemainingObjectivesFinished.Invoke();

            // Set last, so a pause or quit during the waits saves nothing.
            isInitialized = true;

            yield return null;
        }

        /// <summary>
        /// Later-launch path. It restores the saved state into the pool, then rebuilds the
        /// remaining lists from it, so entries already started or finished are not offered again.
        /// </summary>
        private IEnumerator LoadObjectives()
        {
            // Must come before GetRemainingObjectives, because that method filters on the progress
            // values restored here.
            UpdateObjectivesInPool(currentPool);

            // UpdateObjectivesInPool runs synchronously, so the restored values are already in
            // place during this wait; the wait only delays the rebuild.
            yield return new WaitForSeconds(3f);

            // The count is still zero from Start at this point, so afterwards it equals the number
            // of entries whose restored progress is zero.
            GetRemainingObjectives(currentPool);
            // A kind with no untouched entry left is not selectable, as RemoveSelectedObjective
            // does for a kind it empties.
            remainingObjectiveTypes.RemoveAll(typeIndex => remainingObjectives[typeIndex].Count == 0);

            yield return new WaitForSeconds(2f);

            // Listeners see remainingObjectives and remainingObjectiveTypes after the filtering
            // above.
            OnGetRemainingObjectivesFinished.Invoke();

            isInitialized = true;

            yield return null;
        }

        /// <summary>
        /// Copies saved state onto the pool's entries by position: saved entry i goes to pool entry
        /// i. Each loop runs to the pool's count and reads the saved list with the same i, so each
        /// saved list needs at least that many entries. The fourteen keys, numbered 0 to 13, follow
        /// the same kind order as GetAllObjectives, so index i here lines up with index i in
        /// allObjectives.
        /// </summary>
        private void UpdateObjectivesInPool(int pool)
        {
            List<ObjectiveSaveData> deserializedObj0 = new List<ObjectiveSaveData>();
            // The stored text is the JSON list of ObjectiveSaveData that SerializeObjective
            // produces.
            deserializedObj0 = ParadoxNotion.Serialization.JSONSerializer.Deserialize<List<ObjectiveSaveData>>(PlayerPrefs.GetString("0 " + "AbsorbArmorPowerup" + " Objectives"));

            for (int i = 0; i < objectivePools[pool].absorbArmorPowerup.Count; i++)
            {
                // Only isWaiting, progress, playProgress and completed are restored; every other
                // field of the entry keeps the value it had before.
                objectivePools[pool].absorbArmorPowerup[i].isWaiting = deserializedObj0[i].isWaiting;
                objectivePools[pool].absorbArmorPowerup[i].progress = deserializedObj0[i].progress;
                objectivePools[pool].absorbArmorPowerup[i].playProgress = deserializedObj0[i].playProgress;
                objectivePools[pool].absorbArmorPowerup[i].completed = deserializedObj0[i].completed;
            }

            List<ObjectiveSaveData> deserializedObj1 = new List<ObjectiveSaveData>();
            deserializedObj1 = ParadoxNotion.Serialization.JSONSerializer.Deserialize<List<ObjectiveSaveData>>(PlayerPrefs.GetString("1 " + "DefeatBoss" + " Objectives"));

            for (int i = 0; i < objectivePools[pool].defeatBoss.Count; i++)
            {
                objectivePools[pool].defeatBoss[i].isWaiting = deserializedObj1[i].isWaiting;
                objectivePools[pool].defeatBoss[i].progress = deserializedObj1[i].progress;
                objectivePools[pool].defeatBoss[i].playProgress = deserializedObj1[i].playProgress;
                objectivePools[pool].defeatBoss[i].completed = deserializedObj1[i].completed;
            }

            List<ObjectiveSaveData> deserializedObj2 = new List<ObjectiveSaveData>();
            deserializedObj2 = ParadoxNotion.Serialization.JSONSerializer.Deserialize<List<ObjectiveSaveData>>(PlayerPrefs.GetString("2 " + "DefeatCardoPistol" + " Objectives"));

            for (int i = 0; i < objectivePools[pool].defeatCardoPistol.Count; i++)
            {
                objectivePools[pool].defeatCardoPistol[i].isWaiting = deserializedObj2[i].isWaiting;
                objectivePools[pool].defeatCardoPistol[i].progress = deserializedObj2[i].progress;
                objectivePools[pool].defeatCardoPistol[i].playProgress = deserializedObj2[i].playProgress;
                objectivePools[pool].defeatCardoPistol[i].completed = deserializedObj2[i].completed;
            }

            List<ObjectiveSaveData> deserializedObj3 = new List<ObjectiveSaveData>();
            deserializedObj3 = ParadoxNotion.Serialization.JSONSerializer.Deserialize<List<ObjectiveSaveData>>(PlayerPrefs.GetString("3 " + "DefeatComboBullets" + " Objectives"));

            for (int i = 0; i < objectivePools[pool].defeatComboBullets.Count; i++)
            {
                objectivePools[pool].defeatComboBullets[i].isWaiting = deserializedObj3[i].isWaiting;
                objectivePools[pool].defeatComboBullets[i].progress = deserializedObj3[i].progress;
                objectivePools[pool].defeatComboBullets[i].playProgress = deserializedObj3[i].playProgress;
                objectivePools[pool].defeatComboBullets[i].completed = deserializedObj3[i].completed;
            }

            List<ObjectiveSaveData> deserializedObj4 = new List<ObjectiveSaveData>();
            deserializedObj4 = ParadoxNotion.Serialization.JSONSerializer.Deserialize<List<ObjectiveSaveData>>(PlayerPrefs.GetString("4 " + "DefeatEnemies" + " Objectives"));

            for (int i = 0; i < objectivePools[pool].defeatEnemies.Count; i++)
            {
                objectivePools[pool].defeatEnemies[i].isWaiting = deserializedObj4[i].isWaiting;
                objectivePools[pool].defeatEnemies[i].progress = deserializedObj4[i].progress;
                objectivePools[pool].defeatEnemies[i].playProgress = deserializedObj4[i].playProgress;
                objectivePools[pool].defeatEnemies[i].completed = deserializedObj4[i].completed;
            }

            List<ObjectiveSaveData> deserializedObj5 = new List<ObjectiveSaveData>();
            deserializedObj5 = ParadoxNotion.Serialization.JSONSerializer.Deserialize<List<ObjectiveSaveData>>(PlayerPrefs.GetString("5 " + "DefeatSpecialWeapon" + " Objectives"));

            for (int i = 0; i < objectivePools[pool].defeatSpecialWeapon.Count; i++)
            {
                objectivePools[pool].defeatSpecialWeapon[i].isWaiting = deserializedObj5[i].isWaiting;
                objectivePools[pool].defeatSpecialWeapon[i].progress = deserializedObj5[i].progress;
                objectivePools[pool].defeatSpecialWeapon[i].playProgress = deserializedObj5[i].playProgress;
                objectivePools[pool].defeatSpecialWeapon[i].completed = deserializedObj5[i].completed;
            }

            List<ObjectiveSaveData> deserializedObj6 = new List<ObjectiveSaveData>();
            deserializedObj6 = ParadoxNotion.Serialization.JSONSerializer.Deserialize<List<ObjectiveSaveData>>(PlayerPrefs.GetString("6 " + "DeflectBullets" + " Objectives"));

            for (int i = 0; i < objectivePools[pool].deflectBullets.Count; i++)
            {
                objectivePools[pool].deflectBullets[i].isWaiting = deserializedObj6[i].isWaiting;
                objectivePools[pool].deflectBullets[i].progress = deserializedObj6[i].progress;
                objectivePools[pool].deflectBullets[i].playProgress = deserializedObj6[i].playProgress;
                objectivePools[pool].deflectBullets[i].completed = deserializedObj6[i].completed;
            }

            List<ObjectiveSaveData> deserializedObj7 = new List<ObjectiveSaveData>();
            deserializedObj7 = ParadoxNotion.Serialization.JSONSerializer.Deserialize<List<ObjectiveSaveData>>(PlayerPrefs.GetString("7 " + "DestroyShields" + " Objectives"));

            for (int i = 0; i < objectivePools[pool].destroyShields.Count; i++)
            {
                objectivePools[pool].destroyShields[i].isWaiting = deserializedObj7[i].isWaiting;
                objectivePools[pool].destroyShields[i].progress = deserializedObj7[i].progress;
                objectivePools[pool].destroyShields[i].playProgress = deserializedObj7[i].playProgress;
                objectivePools[pool].destroyShields[i].completed = deserializedObj7[i].completed;
            }

            List<ObjectiveSaveData> deserializedObj8 = new List<ObjectiveSaveData>();
            deserializedObj8 = ParadoxNotion.Serialization.JSONSerializer.Deserialize<List<ObjectiveSaveData>>(PlayerPrefs.GetString("8 " + "GetHeadShots" + " Objectives"));

            for (int i = 0; i < objectivePools[pool].getHeadShots.Count; i++)
            {
                objectivePools[pool].getHeadShots[i].isWaiting = deserializedObj8[i].isWaiting;
                objectivePools[pool].getHeadShots[i].progress = deserializedObj8[i].progress;
                objectivePools[pool].getHeadShots[i].playProgress = deserializedObj8[i].playProgress;
                objectivePools[pool].getHeadShots[i].completed = deserializedObj8[i].completed;
            }

            List<ObjectiveSaveData> deserializedObj9 = new List<ObjectiveSaveData>();
            deserializedObj9 = ParadoxNotion.Serialization.JSONSerializer.Deserialize<List<ObjectiveSaveData>>(PlayerPrefs.GetString("9 " + "GetMultiKill" + " Objectives"));

            for (int i = 0; i < objectivePools[pool].getMultiKill.Count; i++)
            {
                objectivePools[pool].getMultiKill[i].isWaiting = deserializedObj9[i].isWaiting;
                objectivePools[pool].getMultiKill[i].progress = deserializedObj9[i].progress;
                objectivePools[pool].getMultiKill[i].playProgress = deserializedObj9[i].playProgress;
                objectivePools[pool].getMultiKill[i].completed = deserializedObj9[i].completed;
            }

            List<ObjectiveSaveData> deserializedObj10 = new List<ObjectiveSaveData>();
            deserializedObj10 = ParadoxNotion.Serialization.JSONSerializer.Deserialize<List<ObjectiveSaveData>>(PlayerPrefs.GetString("10 " + "NoHit" + " Objectives"));

            for (int i = 0; i < objectivePools[pool].noHit.Count; i++)
            {
                objectivePools[pool].noHit[i].isWaiting = deserializedObj10[i].isWaiting;
                objectivePools[pool].noHit[i].progress = deserializedObj10[i].progress;
                objectivePools[pool].noHit[i].playProgress = deserializedObj10[i].playProgress;
                objectivePools[pool].noHit[i].completed = deserializedObj10[i].completed;
            }

            List<ObjectiveSaveData> deserializedObj11 = new List<ObjectiveSaveData>();
            deserializedObj11 = ParadoxNotion.Serialization.JSONSerializer.Deserialize<List<ObjectiveSaveData>>(PlayerPrefs.GetString("11 " + "RemoveKevlars" + " Objectives"));

            for (int i = 0; i < objectivePools[pool].removeKevlars.Count; i++)
            {
                objectivePools[pool].removeKevlars[i].isWaiting = deserializedObj11[i].isWaiting;
                objectivePools[pool].removeKevlars[i].progress = deserializedObj11[i].progress;
                objectivePools[pool].removeKevlars[i].playProgress = deserializedObj11[i].playProgress;
                objectivePools[pool].removeKevlars[i].completed = deserializedObj11[i].completed;
            }

            List<ObjectiveSaveData> deserializedObj12 = new List<ObjectiveSaveData>();
            deserializedObj12 = ParadoxNotion.Serialization.JSONSerializer.Deserialize<List<ObjectiveSaveData>>(PlayerPrefs.GetString("12 " + "RescueHostages" + " Objectives"));

            for (int i = 0; i < objectivePools[pool].rescueHostages.Count; i++)
            {
                objectivePools[pool].rescueHostages[i].isWaiting = deserializedObj12[i].isWaiting;
                objectivePools[pool].rescueHostages[i].progress = deserializedObj12[i].progress;
                objectivePools[pool].rescueHostages[i].playProgress = deserializedObj12[i].playProgress;
                objectivePools[pool].rescueHostages[i].completed = deserializedObj12[i].completed;
            }

            List<ObjectiveSaveData> deserializedObj13 = new List<ObjectiveSaveData>();
            deserializedObj13 = ParadoxNotion.Serialization.JSONSerializer.Deserialize<List<ObjectiveSaveData>>(PlayerPrefs.GetString("13 " + "UsePowerup" + " Objectives"));

            // Last kind, key 13. Adding a kind means adding a block here, in both list builders
            // and in ObjectiveType, all at the same index.
            for (int i = 0; i < objectivePools[pool].usePowerup.Count; i++)
            {
                objectivePools[pool].usePowerup[i].isWaiting = deserializedObj13[i].isWaiting;
                objectivePools[pool].usePowerup[i].progress = deserializedObj13[i].progress;
                objectivePools[pool].usePowerup[i].playProgress = deserializedObj13[i].playProgress;
                objectivePools[pool].usePowerup[i].completed = deserializedObj13[i].completed;
            }
        }

        /// <summary>
        /// Rebuilds remainingObjectives with fourteen lists in kind order, keeping only entries
        /// whose progress is zero, and adds one to remainingObjectivesCount for each entry kept.
        /// Example: a pool with 3 defeatBoss entries, one of them at progress 2, gives
        /// remainingObjectives[1] two entries and adds 2 to the count. A kind with no zero-progress
        /// entry still gets an empty list, so the positions stay aligned.
        /// </summary>
        private void GetRemainingObjectives(int pool)
        {
            remainingObjectives = null;
            remainingObjectives = new List<List<ObjectiveData>>();

            int arrayIndexCount = 0;

            // A list is added before each kind's loop and arrayIndexCount advances after it, so
            // kind k always lands at index k.
            remainingObjectives.Add(new List<ObjectiveData>());

            //ABSORB ARMOR POWERUP
            for (int i = 0; i < objectivePools[pool].absorbArmorPowerup.Count; i++)
            {
                // Zero progress marks an entry as not yet handed out; any other value leaves it
                // out.
                if (objectivePools[pool].absorbArmorPowerup[i].progress == 0)
                {
                    remainingObjectives[arrayIndexCount].Add(objectivePools[pool].absorbArmorPowerup[i]);
                    remainingObjectivesCount++;
                }
            }
            arrayIndexCount++;
            remainingObjectives.Add(new List<ObjectiveData>());

            //BOSS
            for (int i = 0; i < objectivePools[pool].defeatBoss.Count; i++)
            {
                if (objectivePools[pool].defeatBoss[i].progress == 0)
                {
                    remainingObjectives[arrayIndexCount].Add(objectivePools[pool].defeatBoss[i]);
                    remainingObjectivesCount++;
                }
            }
            arrayIndexCount++;
            remainingObjectives.Add(new List<ObjectiveData>());

            //CARDO PISTOL ENEMIES
            for (int i = 0; i < objectivePools[pool].defeatCardoPistol.Count; i++)
            {
                if (objectivePools[pool].defeatCardoPistol[i].progress == 0)
                {
                    remainingObjectives[arrayIndexCount].Add(objectivePools[pool].defeatCardoPistol[i]);
                    remainingObjectivesCount++;
                }
            }
            arrayIndexCount++;
            remainingObjectives.Add(new List<ObjectiveData>());

            //COMBO ENEMIES
            for (int i = 0; i < objectivePools[pool].defeatComboBullets.Count; i++)
            {
                if (objectivePools[pool].defeatComboBullets[i].progress == 0)
                {
                    remainingObjectives[arrayIndexCount].Add(objectivePools[pool].defeatComboBullets[i]);
                    remainingObjectivesCount++;
                }
            }
            arrayIndexCount++;
            remainingObjectives.Add(new List<ObjectiveData>());

            //ENEMIES
            for (int i = 0; i < objectivePools[pool].defeatEnemies.Count; i++)
            {
                if (objectivePools[pool].defeatEnemies[i].progress == 0)
                {
                    remainingObjectives[arrayIndexCount].Add(objectivePools[pool].defeatEnemies[i]);
                    remainingObjectivesCount++;
                }
            }
            arrayIndexCount++;
            remainingObjectives.Add(new List<ObjectiveData>());

            //SPECIAL
            for (int i = 0; i < objectivePools[pool].defeatSpecialWeapon.Count; i++)
            {
                if (objectivePools[pool].defeatSpecialWeapon[i].progress == 0)
                {
                    remainingObjectives[arrayIndexCount].Add(objectivePools[pool].defeatSpecialWeapon[i]);
                    remainingObjectivesCount++;
                }
            }
            arrayIndexCount++;
            remainingObjectives.Add(new List<ObjectiveData>());

            //DEFLECT BULLET
            for (int i = 0; i < objectivePools[pool].deflectBullets.Count; i++)
            {
                if (objectivePools[pool].deflectBullets[i].progress == 0)
                {
                    remainingObjectives[arrayIndexCount].Add(objectivePools[pool].deflectBullets[i]);
                    remainingObjectivesCount++;
                }
            }
            arrayIndexCount++;
            remainingObjectives.Add(new List<ObjectiveData>());

            //DESTROY SHIELD
            for (int i = 0; i < objectivePools[pool].destroyShields.Count; i++)
            {
                if (objectivePools[pool].destroyShields[i].progress == 0)
                {
                    remainingObjectives[arrayIndexCount].Add(objectivePools[pool].destroyShields[i]);
                    remainingObjectivesCount++;
                }
            }
            arrayIndexCount++;
            remainingObjectives.Add(new List<ObjectiveData>());

            //GET HEAD SHOTS
            for (int i = 0; i < objectivePools[pool].getHeadShots.Count; i++)
            {
                if (objectivePools[pool].getHeadShots[i].progress == 0)
                {
                    remainingObjectives[arrayIndexCount].Add(objectivePools[pool].getHeadShots[i]);
                    remainingObjectivesCount++;
                }
            }
            arrayIndexCount++;
            remainingObjectives.Add(new List<ObjectiveData>());

            //GET MULTI KILL
            for (int i = 0; i < objectivePools[pool].getMultiKill.Count; i++)
            {
                if (objectivePools[pool].getMultiKill[i].progress == 0)
                {
                    remainingObjectives[arrayIndexCount].Add(objectivePools[pool].getMultiKill[i]);
                    remainingObjectivesCount++;
                }
            }
            arrayIndexCount++;
            remainingObjectives.Add(new List<ObjectiveData>());

            //NO HEALTH LOST
            for (int i = 0; i < objectivePools[pool].noHit.Count; i++)
            {
                if (objectivePools[pool].noHit[i].progress == 0)
                {
                    remainingObjectives[arrayIndexCount].Add(objectivePools[pool].noHit[i]);
                    remainingObjectivesCount++;
                }
            }
            arrayIndexCount++;
            remainingObjectives.Add(new List<ObjectiveData>());

            //REMOVE KEVLARS
            for (int i = 0; i < objectivePools[pool].removeKevlars.Count; i++)
            {
                if (objectivePools[pool].removeKevlars[i].progress == 0)
                {
                    remainingObjectives[arrayIndexCount].Add(objectivePools[pool].removeKevlars[i]);
                    remainingObjectivesCount++;
                }
            }
            arrayIndexCount++;
            remainingObjectives.Add(new List<ObjectiveData>());

            //RESCUE HOSTAGES
            for (int i = 0; i < objectivePools[pool].rescueHostages.Count; i++)
            {
                if (objectivePools[pool].rescueHostages[i].progress == 0)
                {
                    remainingObjectives[arrayIndexCount].Add(objectivePools[pool].rescueHostages[i]);
                    remainingObjectivesCount++;
                }
            }
            arrayIndexCount++;
            remainingObjectives.Add(new List<ObjectiveData>());

            //USE POWERUP
            for (int i = 0; i < objectivePools[pool].usePowerup.Count; i++)
            {
                if (objectivePools[pool].usePowerup[i].progress == 0)
                {
                    remainingObjectives[arrayIndexCount].Add(objectivePools[pool].usePowerup[i]);
                    // arrayIndexCount is 13 here, so usePowerup occupies the last of the fourteen
                    // positions.
                    remainingObjectivesCount++;
                }
            }
        }

        /// <summary>
        /// Same layout as GetRemainingObjectives but keeps every entry, which gives SaveObjectives
        /// a complete per-kind list to write.
        /// </summary>
        private void GetAllObjectives(int pool)
        {
            allObjectives = null;
            allObjectives = new List<List<ObjectiveData>>();

            int arrayIndexCount = 0;

            allObjectives.Add(new List<ObjectiveData>());

            //ABSORB ARMOR POWERUP
            for (int i = 0; i < objectivePools[pool].absorbArmorPowerup.Count; i++)
            {
                allObjectives[arrayIndexCount].Add(objectivePools[pool].absorbArmorPowerup[i]);
            }
            arrayIndexCount++;
            allObjectives.Add(new List<ObjectiveData>());

            //BOSS
            for (int i = 0; i < objectivePools[pool].defeatBoss.Count; i++)
            {
                allObjectives[arrayIndexCount].Add(objectivePools[pool].defeatBoss[i]);
            }
            arrayIndexCount++;
            allObjectives.Add(new List<ObjectiveData>());

            //CARDO PISTOL ENEMIES
            for (int i = 0; i < objectivePools[pool].defeatCardoPistol.Count; i++)
            {
                allObjectives[arrayIndexCount].Add(objectivePools[pool].defeatCardoPistol[i]);
            }
            arrayIndexCount++;
            allObjectives.Add(new List<ObjectiveData>());

            //COMBO ENEMIES
            for (int i = 0; i < objectivePools[pool].defeatComboBullets.Count; i++)
            {
                allObjectives[arrayIndexCount].Add(objectivePools[pool].defeatComboBullets[i]);
            }
            arrayIndexCount++;
            allObjectives.Add(new List<ObjectiveData>());

            //ENEMIES
            for (int i = 0; i < objectivePools[pool].defeatEnemies.Count; i++)
            {
                allObjectives[arrayIndexCount].Add(objectivePools[pool].defeatEnemies[i]);
            }
            arrayIndexCount++;
            allObjectives.Add(new List<ObjectiveData>());

            //SPECIAL
            for (int i = 0; i < objectivePools[pool].defeatSpecialWeapon.Count; i++)
            {
                allObjectives[arrayIndexCount].Add(objectivePools[pool].defeatSpecialWeapon[i]);
            }
            arrayIndexCount++;
            allObjectives.Add(new List<ObjectiveData>());

            //DEFLECT BULLET
            for (int i = 0; i < objectivePools[pool].deflectBullets.Count; i++)
            {
                allObjectives[arrayIndexCount].Add(objectivePools[pool].deflectBullets[i]);
            }
            arrayIndexCount++;
            allObjectives.Add(new List<ObjectiveData>());

            //DESTROY SHIELD
            for (int i = 0; i < objectivePools[pool].destroyShields.Count; i++)
            {
                allObjectives[arrayIndexCount].Add(objectivePools[pool].destroyShields[i]);
            }
            arrayIndexCount++;
            allObjectives.Add(new List<ObjectiveData>());

            //GET HEAD SHOTS
            for (int i = 0; i < objectivePools[pool].getHeadShots.Count; i++)
            {
                allObjectives[arrayIndexCount].Add(objectivePools[pool].getHeadShots[i]);
            }
            arrayIndexCount++;
            allObjectives.Add(new List<ObjectiveData>());

            //GET MULTI KILL
            for (int i = 0; i < objectivePools[pool].getMultiKill.Count; i++)
            {
                allObjectives[arrayIndexCount].Add(objectivePools[pool].getMultiKill[i]);
            }
            arrayIndexCount++;
            allObjectives.Add(new List<ObjectiveData>());

            //NO HEALTH LOST
            for (int i = 0; i < objectivePools[pool].noHit.Count; i++)
            {
                allObjectives[arrayIndexCount].Add(objectivePools[pool].noHit[i]);
            }
            arrayIndexCount++;
            allObjectives.Add(new List<ObjectiveData>());

            //REMOVE KEVLARS
            for (int i = 0; i < objectivePools[pool].removeKevlars.Count; i++)
            {
                allObjectives[arrayIndexCount].Add(objectivePools[pool].removeKevlars[i]);
            }
            arrayIndexCount++;
            allObjectives.Add(new List<ObjectiveData>());

            //RESCUE HOSTAGES
            for (int i = 0; i < objectivePools[pool].rescueHostages.Count; i++)
            {
                allObjectives[arrayIndexCount].Add(objectivePools[pool].rescueHostages[i]);
            }
            arrayIndexCount++;
            allObjectives.Add(new List<ObjectiveData>());

            //USE POWERUP
            for (int i = 0; i < objectivePools[pool].usePowerup.Count; i++)
            {
                // Ends with fourteen lists, the same number as the keys UpdateObjectivesInPool
                // reads.
                allObjectives[arrayIndexCount].Add(objectivePools[pool].usePowerup[i]);
            }
        }

        /// <summary>
        /// Uses the same key shape as InitializeObjectives, and each kind again needs at least one
        /// entry for [0]. Within this class it is called only from pause and quit, once
        /// isInitialized is true.
        /// </summary>
        private void SaveObjectives()
        {
            for (int i = 0; i < allObjectives.Count; i++)
            {
                PlayerPrefs.SetString(i.ToString() + " " + allObjectives[i][0].category + " Objectives", SerializeObjective(allObjectives[i]));
            }
        }

        /// <summary>
        /// Keeps only the four fields that UpdateObjectivesInPool restores, in list order. When
        /// saved from allObjectives, position i in the JSON therefore matches entry i of the pool
        /// list.
        /// </summary>
        private string SerializeObjective(List<ObjectiveData> objectives)
        {
            List<ObjectiveSaveData> objectivesSaveData = new List<ObjectiveSaveData>();

            for (int j = 0; j < objectives.Count; j++)
            {
                objectivesSaveData.Add(new ObjectiveSaveData(objectives[j].isWaiting,
                                                                    objectives[j].progress,
                                                                    objectives[j].playProgress,
                                                                    objectives[j].completed));
            }
            return ParadoxNotion.Serialization.JSONSerializer.Serialize(typeof(List<ObjectiveSaveData>), objectivesSaveData, false);
        }
        #endregion

        #region Public Class Functions 
        //This function removes the objective that is selected.
        public void RemoveSelectedObjective(int typeIndex, int dataIndex)
        {
            // typeIndex is the kind's position and dataIndex is the entry's position within
            // remainingObjectives[typeIndex]. The entry object itself stays in the pool and in
            // allObjectives, so its state is still saved.
            remainingObjectivesCount--;
            remainingObjectives[typeIndex].RemoveAt(dataIndex);

            // Removing an emptied kind from the selectable types stops ObjectivesSelector from
            // drawing a type that has nothing in it.
            if (remainingObjectives[typeIndex].Count == 0)
            {
                remainingObjectiveTypes.Remove(typeIndex);
            }

            // Example: with 20 zero-progress entries at load, the twentieth call brings the count
            // to 0 and switches pools.
            if (remainingObjectivesCount == 0)
            {
                currentPool++;
                // Stored right away, apart from SaveObjectives. Because the initialized flag is
                // already set, the next launch takes LoadObjectives for this pool, reading
                // whatever SaveObjectives last wrote under the shared keys.
                PlayerPrefsPlus.SetInt("ObjectivesCurrentPool", currentPool);

                // Past the last pool nothing is rebuilt, and the remaining lists and types stay as
                // they were left.
                if (currentPool < objectivePools.Count)
                {
                    // The remaining count is already zero, so the new pool's total starts from
                    // zero. The new allObjectives makes later saves write the new pool's entries.
                    ResetRemainingObjectiveTypes();
                    GetAllObjectives(currentPool);
                    GetRemainingObjectives(currentPool);
                }
            }
        }

        /// <summary>
        /// Fills the list with 0 up to N-1, where N is the number of ObjectiveType names; with N =
        /// 14 that gives 0 to 13. Each of these indices must have a list in remainingObjectives.
        /// </summary>
        private void ResetRemainingObjectiveTypes()
        {
            remainingObjectiveTypes = null;
            remainingObjectiveTypes = new List<int>();

            for (int i = 0; i < System.Enum.GetNames(typeof(ObjectiveType)).Length;i++)
            {
                remainingObjectiveTypes.Add(i);
            }
        }
        #endregion
    }
}
