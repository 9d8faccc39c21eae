// Stand-in for the EZGUI UI library (not served by any registry): IUIContainer, a panel that holds controls.
using UnityEngine;

public interface IUIContainer
{
    void AddSubject(GameObject go);
    void RemoveSubject(GameObject go);
}
