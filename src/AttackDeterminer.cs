/*
 * Drives an accuracy bar whose marker sweeps back and forth between 5 and 90. Start gives the bar
 * its range and starting value. Each Update then pushes the current position to the bar and moves
 * it by TickSpeed units per second, bouncing off either end. The hit and crit chances and the
 * three result images are exposed as settings alongside the sweep.
 */
using UnityEngine;

public class AttackDeterminer : MonoBehaviour 
{
    private const float _minValue = 5;
    private const float _maxValue = 90;

    public float _hitChance;
    public float _critChance;
    public float _tickSpeed;


    public GameObject _missImage;
    public GameObject _hitImage;
    public GameObject _critImage;

    public CompletionBar _accuracyBar;

    public float _currentPosition;
    public bool _increasing = true;

    public float HitChance
    {
        get { return _hitChance; }
        set { _hitChance = value; }
    }

    public float CritChance
    {
        get { return _critChance; }
        set { _critChance = value; }
    }

    public float TickSpeed
    {
        get { return _tickSpeed; }
        set { _tickSpeed = value; }
    }

    void Start()
    {
        _accuracyBar.MinValue = _minValue;
        _accuracyBar.MaxValue = _maxValue;
        _accuracyBar.CurrentValue = _currentPosition;
    }

    void Update ()
    {
        // The bar is given the position from before this frame's move, so what it shows trails the
        // stored value by one frame.
        _accuracyBar.CurrentValue = _currentPosition; 
        if (_increasing)
        {
            _currentPosition += TickSpeed*Time.deltaTime;

            if (_currentPosition > _maxValue)
            {
                // Overshoot is reflected back from the end rather than clamped. For example, at 88
                // while rising with a step of 5, the position reaches 93 and becomes 90 - 3 = 87,
                // and the direction flips.
                _currentPosition = _maxValue - (_currentPosition - _maxValue);
                _increasing = false;
            }
        }
        else
        {
            _currentPosition -= TickSpeed*Time.deltaTime;


            if (_currentPosition < _minValue)
            {
                // The same reflection applies at the bottom end: 3 becomes 5 + 2 = 7.
                _currentPosition = _minValue + (_minValue - _currentPosition);
                _increasing = true;
            }


        }
	}
}
