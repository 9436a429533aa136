/*
 * Controls audio for one wheel. Load must run before PlayAudio or StopAudio, because only Load
 * assigns audioSource. After that, the two methods start and stop the sound and keep PlayingAudio
 * in step.
 */
using UnityEngine;

namespace MISANOR.OneClickCarCreator
{


    /// <summary>
    /// Attach to each wheel object in the hierarchy.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class WheelEffects : MonoBehaviour
    {


        public bool PlayingAudio { get; private set; }

        AudioSource audioSource;


        float counterBeforeContain = 2;

        bool haveToLoad = true;


        public void Load(GameObject skidmarkSmokePrefab)
        {

            // The haveToLoad flag makes repeat calls do nothing.
            if (haveToLoad)
            {

                haveToLoad = false;

                audioSource = GetComponent<AudioSource>();



                PlayingAudio = false;


            }

        }

        public void EmitTyreSmoke()
        {

        }


        public void PlayAudio()
        {

            audioSource.Play();
            PlayingAudio = true;

        }

        public void StopAudio()
        {

            audioSource.Stop();
            PlayingAudio = false;

        }



        void Update()
        {



            if (!haveToLoad)
            {

                // After Load, the counter falls from 2 by the frame time. Once it reaches zero, it
                // is reset to 0 and then decremented, so it stays just below zero; for example, 0
                // minus 0.02 gives -0.02.
                if (counterBeforeContain <= 0)
                {
                    counterBeforeContain = 0;
                }
                counterBeforeContain -= Time.deltaTime;
            }

        }




    }
}
