/*
 * Hides a character while its body pivot is more than 200 units from the shark and shows it again
 * once the shark comes closer, checked every frame while the game is neither paused nor over. It
 * lives on its own GameObject, so it keeps running while the character it toggles is inactive;
 * Init must be called before it does anything.
 */
using UnityEngine;

public class AICharacterDisappearController : MonoBehaviour
{
    protected Transform _sharkTransform;

    protected Transform _bodyTransform;

    protected AICharacterController _character;
    
    protected float _sharkDistanceDisappearTrigger = 200;
    
    void Start()
    {
        _sharkTransform = GameObject.FindGameObjectWithTag("SharkTransform").transform;
    }

    void Update()
    {
        ManageDisappear();
    }

    public void Init(Transform bodyTransform,AICharacterController character)
    {
        _character = character;
        _bodyTransform = bodyTransform;
    }

    void ManageDisappear()
    {
        if(!GameController.Instance.IsPaused && !GameController.Instance.GameOver && _character!=null)
        {
            // Measuring from the ragdoll pivot follows the body even after it has been flung or
            // dragged away from the root.
            float sharkDistance = Vector3.Distance(_bodyTransform.position,_sharkTransform.position);
        
            if(_character.isActiveAndEnabled && sharkDistance >_sharkDistanceDisappearTrigger)
            {
                _character.gameObject.SetActive(false);
            }
            else if(!_character.isActiveAndEnabled && sharkDistance < _sharkDistanceDisappearTrigger)
            {
                _character.gameObject.SetActive(true);
            }
        }
    }
}
