/*
 * Tracks a health value capped at its starting maximum and runs a callback when it drops to zero
 * or below. The constructor registers the first listener. HandleBlood applies signed changes, and
 * Ratio gives the fraction left for display.
 */
using UnityEngine;

public class NinjaBlood {
    float _maxBlood ;
    float _currentBlood;

    public delegate void NoBlood();

    NoBlood qa;

    public NinjaBlood(float Blood, NoBlood eventListener) {
        _maxBlood = Blood;
        _currentBlood = _maxBlood;
        qa += eventListener;
    }

    public float CurBlood 
    {
        get 
        {
            return _currentBlood;
        }
    }

    public event NoBlood nobloodEvent
    {
        add 
        {
            qa += value;
        }
        remove 
        {
            qa -= value;
        }
    }

    public void HandleBlood(float addValue)
    {
        _currentBlood += addValue;
        if (_currentBlood > _maxBlood) 
        {
            _currentBlood = _maxBlood;
        }
        // The listener list is cleared after it fires, so further damage raises nothing. A true
        // CheckCheyennePhoenixSkill skips the callback and leaves it armed.
        if (_currentBlood <= 0 && qa != null) 
        {
            if (CSNinja.singleNinja.csFollowDragon != null && CSNinja.singleNinja.csFollowDragon.CheckCheyennePhoenixSkill()) 
            {
                return;
            }
            qa();
            qa = null;
        }
    }

    public float Ratio() 
    {
        // Negative health reads as 0; for example, 30 of 60 gives 0.5.
        if (_currentBlood >= 0) 
        {
            return _currentBlood / _maxBlood;
        }
        else 
        {
            return 0;
        }
    }
}
