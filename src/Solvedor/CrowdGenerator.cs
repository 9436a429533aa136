/*
 * Keeps pools of blood and loot objects, enables police by star level, and spreads pedestrian
 * activation checks over frames. Start builds nine inactive blood and nine inactive loot objects,
 * and ShowNewBlood reuses them in turn. On its first Update it checks every registered AI
 * character at once and hides all police. After that it checks twenty characters every 0.1 seconds
 * around the player's current transform from CharacterManager. It also clears the wanted level
 * once all police are down at level 3.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Solvedor
{
    public class CrowdGenerator : MonoBehaviour
    {
        public GameObject BloodPrefab;
        public GameObject LootPrefab;
        /// <summary>
        /// Batch size for the staggered activation checks.
        /// </summary>
        int jumpBetweenPedestrianChecks = 20;
        int actualPedestrianCheck = 0;
        float timeBetweenPedestrianChecks = 0f;
        public static CrowdGenerator CROWD_GENERATOR = null;

        bool firstTime = true;
        AudioSource actualAudio;
        /// <summary>
        /// Fixed pools of nine; when all are used, ShowNewBlood reuses the oldest entry.
        /// </summary>
        List<GameObject> bloodList = new List<GameObject>();
        List<GameObject> lootList = new List<GameObject>();
        int bloodIndex;
        int lootIndex;
        int roundIndex;
        float roundTime;
        float nextRoundTime = 90f;

        // Use this for initialization
        void Start()
        {
            CROWD_GENERATOR = this;
            actualAudio = gameObject.GetComponent<AudioSource>();

            GameObject bloodContainer = BasicFunctions.CreateContainerIfNotExists("_MEAT_AND_BLOOD");
            // Each pooled object starts half a unit below the generator, inactive, under a shared
            // container.
            for (int i = 0; i < 9; i++)
            {
                GameObject blood = Instantiate(BloodPrefab);
                blood.transform.position = transform.position - 0.5f * Vector3.up;
                blood.transform.parent = bloodContainer.transform;
                blood.SetActive(false);
                bloodList.Add(blood);
            }


            GameObject lootContainer = BasicFunctions.CreateContainerIfNotExists("_LOOT");
            for (int i = 0; i < 9; i++)
            {
                GameObject loot = Instantiate(LootPrefab);
                loot.transform.position = transform.position - 0.5f * Vector3.up;
                loot.transform.parent = lootContainer.transform;
                loot.SetActive(false);
                lootList.Add(loot);
            }
        }

        public void DisableAllPolice()
        {
            for (int i = 0; i < policeList.Count; i++)
            {
                policeList[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Level 1 enables police 0, level 2 police 1 and 2, level 3 police 3 to 7, and other
        /// values do nothing. Earlier levels' police are not disabled, so policeList needs at least
        /// eight entries for level 3.
        /// </summary>
        public void EnablePolicesByStarLevel(int starLevel)
        {
            switch (starLevel)
            {
                case 1:
                    EnablePolice(0);
                    break;
                case 2:
                    EnablePolice(1);
                    EnablePolice(2);
                    break;
                case 3:
                    EnablePolice(3);
                    EnablePolice(4);
                    EnablePolice(5);
                    EnablePolice(6);
                    EnablePolice(7);
                    break;
            }
        }


        /// <summary>
        /// Skipped when no main character exists. Otherwise it activates the officer and resurrects
        /// it at the generator's position.
        /// </summary>
        void EnablePolice(int i)
        {
            if (MainCharacter.MAIN_CHARACTER)
            {
                policeList[i].gameObject.SetActive(true);
                policeList[i].Resurrect(false, transform.position);
            }
        }

        public List<MainCharacter> policeList = new List<MainCharacter>();

        private void OnDestroy()
        {
            // AICharacterList is static, so clearing it on destroy keeps a reloaded scene from
            // holding the old scene's characters.
            AICharacterList.Clear();
        }

        public static List<GenericCharacter> AICharacterList = new List<GenericCharacter>();

        /// <summary>
        /// Round-robin reuse: the tenth call places the first blood object again. Loot appears 1.5
        /// units up and 2 units along world forward from the given position.
        /// </summary>
        public void ShowNewBlood(Vector3 position, bool throwNewLoot)
        {
            if (throwNewLoot)
            {
                lootList[lootIndex].transform.position = position + 1.5f * Vector3.up + 2f * Vector3.forward;
                lootList[lootIndex].SetActive(true);
                lootIndex++;
                if (lootIndex >= lootList.Count)
                {
                    lootIndex = 0;
                }
            }

            bloodList[bloodIndex].transform.position = position;
            bloodList[bloodIndex].GetComponent<Blood>().Show();
            bloodIndex++;
            if (bloodIndex >= bloodList.Count)
            {
                bloodIndex = 0;
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (CharacterManager.CHARACTER_MANAGER)
            {
                if (CharacterManager.CHARACTER_MANAGER.starLevel > 0)
                {
                    int callingPolices = 0;
                    for (int i = 0; i < policeList.Count; i++)
                    {
                        if (policeList[i].gameObject.activeSelf)
                        {
                            if (!policeList[i].GetDied())
                            {
                                callingPolices++;
                            }
                        }
                    }

                    // Only level 3 resets when no active, living police remain, clearing both the
                    // star level and the kill count. Levels 1 and 2 stay until death resets them
                    // in CharacterManager.
                    if (
                        callingPolices <= 0
                        &&
                        CharacterManager.CHARACTER_MANAGER.starLevel == 3
                        )
                    {
                        CharacterManager.CHARACTER_MANAGER.starLevel = 0;
                        CharacterManager.CHARACTER_MANAGER.actualKills = 0;
                    }
                }

                Transform centerTransform = CharacterManager.CHARACTER_MANAGER.GetActualMainCharacterTransform();

                // The first frame forces a check on every character with the true flag and hides
                // all police until NewKill calls for them.
                if (firstTime)
                {
                    firstTime = false;
                    for (int i = 0; i < AICharacterList.Count; i++)
                    {
                        AICharacterList[i].CheckActivation(centerTransform, true);
                    }

                    for (int i = 0; i < policeList.Count; i++)
                    {
                        policeList[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (timeBetweenPedestrianChecks <= 0)
                    {
                        timeBetweenPedestrianChecks = 0.1f;

                        // With 45 characters, batches cover 0-19, 20-39 and 40-44, and after the
                        // third the counter reaches 3, 60 > 45, so it wraps to 0. With exactly 40,
                        // a third empty batch runs before wrapping.
                        for (int i = actualPedestrianCheck * jumpBetweenPedestrianChecks; i < (actualPedestrianCheck + 1) * jumpBetweenPedestrianChecks; i++)
                        {
                            if (i < AICharacterList.Count)
                            {
                                AICharacterList[i].CheckActivation(centerTransform, false);
                            }
                        }

                        actualPedestrianCheck++;
                        if ((actualPedestrianCheck) * jumpBetweenPedestrianChecks > AICharacterList.Count)
                        {
                            actualPedestrianCheck = 0;
                        }
                    }

                    // The interval is measured down after the check, so batches run about every
                    // 0.1 seconds, rounded up to whole frames.
                    timeBetweenPedestrianChecks -= Time.deltaTime;
                }
            }
        }
    }
}
