/*
 * Static helpers for the weapon screens: range checks on owner and item IDs, interpolation,
 * point-in-rectangle tests, percentage rolls, JSON serialization and instantiation wrappers. The
 * Log methods have empty bodies, so calls through them print nothing.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;


public class BanTools {
    public static bool HasOwner(int ownerIndex) {
        // Owner indices 0 to 126 count as owned; negative values and values of 127 or more do not.
        return (ownerIndex >= 0) && (ownerIndex < 127);
    }
    /// <summary>
    /// 从开始值到结束值不停的取进度条的比值
    /// </summary>
    /// <param name="from">开始值</param>
    /// <param name="to">结束值</param>
    /// <param name="process">进度条的比值</param>
    /// <returns></returns>
    public static float ProcessValue(float from, float to, float process) {
        // E.g. from 10 to 20 with process 0.25 gives 12.5; process 1.5 is clamped to 1 and gives
        // 20.
        process = Mathf.Clamp01(process);
        return (to - from) * process + from;
    }


    public static bool IsMaterial(int itemID) {
        // IDs 201 to 206 inclusive are materials.
        return itemID >= 201 && itemID <= 206;
    }

    #region Common
    public static bool PtInRect(float ptX, float ptY, float left, float right, float up, float down) {
        // up is the larger y bound and down the smaller one; points on an edge count as inside.
        if (ptX >= left && ptX <= right && ptY >= down && ptY <= up) {
            return true;
        }
        return false;
    }

    public static bool CalculateOdds(int odds)
    {
        // odds is a percentage: odds 30 succeeds when the roll is at most 0.3, and odds of 100 or
        // more always succeeds.
        float randValue = UnityEngine.Random.Range(0.0f, 1.0f);
        if (randValue <= odds / 100.0f) {
            return true;
        }
        else {
            return false;
        }
    }

    public static string Serialize(object obj) {
        return JsonWriter.Serialize(obj);
    }
    #endregion

    #region Instantiate
    public static GameObject CreateObject(UnityEngine.Object aObject, Vector3 position, Quaternion rotation) {
        GameObject clone = UnityEngine.Object.Instantiate(aObject, position, rotation) as GameObject;
        return clone;
    }

    public static GameObject CreateObject(UnityEngine.Object aObject, Vector3 position) {
        GameObject clone = UnityEngine.Object.Instantiate(aObject, position, Quaternion.identity) as GameObject;
        return clone;
    }

    public static GameObject CreateObject(UnityEngine.Object aObject) {
        GameObject clone = UnityEngine.Object.Instantiate(aObject) as GameObject;
        return clone;
    }
    public static GameObject CreateNGUIOject(UnityEngine.Object aObject, Transform parent) {
        GameObject aGameObject = aObject as GameObject;
        Vector3 prefabScale = aGameObject.transform.localScale;
        Vector3 prefabPosition = aGameObject.transform.localPosition;
        // Setting parent keeps the world transform, which changes the local values, so the
        // prefab's local scale and position are reapplied after parenting.
        GameObject clone = UnityEngine.Object.Instantiate(aObject) as GameObject;
        clone.transform.parent = parent;
        clone.transform.localScale = prefabScale;
        clone.transform.localPosition = prefabPosition;
        return clone;
    }

    public static GameObject CreateNGUIOject(UnityEngine.Object aObject, Vector3 position, Quaternion rotation, Transform parent) {
        Vector3 prefabScale = (aObject as GameObject).transform.localScale;
        GameObject clone = UnityEngine.Object.Instantiate(aObject, position, rotation) as GameObject;
        // The given position stays fixed in world space after parenting; only the prefab's local
        // scale is restored.
        clone.transform.parent = parent;
        clone.transform.localScale = prefabScale;
        return clone;
    }
    #endregion

    #region Debug.Log
    public static void Log(System.Object aObject) {
    }
    public static void LogWarning(System.Object aObject) {
    }
    public static void LogError(System.Object aObject) {
    }
    #endregion

    public static int IndexOfWeaponList(BanWeaponTemp aTemp, List<BanWeapon> list) {
        for (int i = 0; i < list.Count; i++) {
            // Compares templates with ==, skips null entries, and returns -1 when nothing matches.
            if (list[i] != null && list[i].banWeaponTemp == aTemp) {
                return i;
            }
        }
        return -1;
    }
}
