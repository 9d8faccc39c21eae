/*
 * Produces a simulated health value for a bot rival from the race time. The base health falls half
 * a point per second from maxHp. Above zero, a random sine term shifts it by up to 30% either way.
 * For example, maxHp 100 at 40 s gives a base of 80.
 */
using UnityEngine;

public class PvpAiPlayer {
    int aiValueCount;
    int count = 0;
    float maxHp;
    float[] perValue;

    public PvpAiPlayer(float maxHp) {
        this.maxHp = maxHp;
    }

    public float GetAiHp() {
        float _runningTime = PvpManagerInGame.Instance.RunningTime;
        float curHp = maxHp;
        curHp = curHp - _runningTime / 2;
        if (curHp <= 0) 
        {
            return 0;
        }
        float sinX = Random.Range(0.2f, 0.4f);
        float percentV = Random.Range(0.2f, 0.3f);
        curHp = Mathf.Sin(sinX * curHp) * percentV * curHp + curHp;
        return curHp;
    }
}
