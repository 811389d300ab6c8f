/*
 * Lets an AI car take part in a race: it follows RaceGame's start and end events, releases the car
 * and pushes it forward on start, and counts checkpoints. GetCheckPoint calls
 * AccessTryInEnterToPoint, so each car accepts checkpoints only in sibling order.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Quest.Racing
{
    public class CarRacing : MonoBehaviour
    {
        /// <summary>
        /// Shared by all cars and found on the first checkpoint check.
        /// </summary>
        private static RaceGame _raceGame = null;

        int _indexPoinInPath;

        private void OnEnable()
        {
            RaceGame.instance.OnStartRace.AddListener(OnStartRacing);
            RaceGame.instance.OnEndRace.AddListener(OnStopRacing);
        }

        private void OnDisable()
        {
            RaceGame.instance.OnStartRace.RemoveListener(OnStartRacing);
            RaceGame.instance.OnEndRace.RemoveListener(OnStopRacing);
        }

        void Start()
        {
            // As a root object, the car is what transform.root in GetCheckPoint resolves to.
            transform.SetParent(null);
        }

        public void OnStartRacing()
        {
            GetComponent<Rigidbody>().isKinematic = false;

            var carRaing = GetComponent<RCC_AICarController>();
            var carController = GetComponent<RCC_CarControllerV3>();
            if (!carController.engineRunning)
            {
                StartCoroutine(carController.StartEngine());
            }
            
            GetComponent<Rigidbody>().velocity = transform.forward * 10f;
        }

        public void OnStopRacing(bool state)
        {
            enabled = false;
        }

        public bool AccessTryInEnterToPoint(Transform point)
        {

            if (_raceGame == null)
            {
                _raceGame = FindObjectOfType<RaceGame>();
            }

            var objParentCheckPoint = _raceGame.goCheckPoints.transform;

            // E.g. at index 2 only the third child of goCheckPoints is accepted, and the index
            // then rises to 3.
            if (point.parent == objParentCheckPoint && point.GetSiblingIndex() == _indexPoinInPath)
            {
                _indexPoinInPath++;
                 return true;
            }


            return false;
        }
    }
}
