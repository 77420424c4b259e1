/*
 * Watches a smoothed frame rate and switches listed objects off and on to keep it up. While the
 * rate stays below 30, it deactivates one object per _maxTimer seconds, in list order. Above 40,
 * it reactivates them one per interval in reverse order. Between the two thresholds, both timers
 * reset. _index marks how far down the list this has gone.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * Gestion de los objetos que se pueden desactivar para reducir 
 * el numero de objetos activos y que sea más rápido.
 **/
public class ActivableObjects : MonoBehaviour {

    [SerializeField]
    private List<GameObject> _objects;
    [SerializeField]
    private float _maxTimer = 2.5f;

    private int _index;
    private float deltaTime = 0.0f;
    private float fps = 0;
    private float _timerDown;
    private float _timerUp;

    void Update()
    {
        // This is an exponential moving average with weight 0.1. Starting from 0, a first frame of
        // 0.05 s gives 0.005 s, which reads as 200 fps, so low-fps handling only begins after
        // several frames.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        fps = 1.0f / deltaTime;
        if (fps < 30 && _index < _objects.Count)
        {
            _timerDown += Time.deltaTime;
            if (_timerDown > _maxTimer)
            {                
                _timerDown = 0;
                var setDesactived = true;
                // An object can be kept active while its quest is running. _index still advances
                // past it, so a later reactivation step simply calls SetActive(true) on it again.
                if (_objects[_index].GetComponent<PeopleController>() && BxQuestManager.Instance.getQuest("Carmageddon").State == Quest.QuestState.Actived)
                {
                    setDesactived = false;
                }
                else if (_objects[_index].name == "Postes" && BxQuestManager.Instance.getQuest("DestruccionUrbana").State == Quest.QuestState.Actived)
                {
                    setDesactived = false;
                }
                if (setDesactived)
                {
                    _objects[_index].SetActive(false);
                }
                if (_index < _objects.Count)
                {
                    _index++;
                }                
            }
        }
        else
        {
            _timerDown = 0;
            if (fps > 40 && _index > 0)
            {
                _timerUp += Time.deltaTime;
                if (_timerUp > _maxTimer)
                {
                    _timerUp = 0;
                    if (_index > 0)
                    {
                        _index--;
                        _objects[_index].SetActive(true);
                    }
                }
            }
            else
            {
                _timerUp = 0;
            }
        }
    }
}
