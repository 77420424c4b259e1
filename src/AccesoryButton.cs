/*
 * Switches an accessory button between its active, inactive, unselectable and gift visuals. Each
 * of these is a separate child object that is turned on or off.
 */
using UnityEngine;
using Magic;
using UnityEngine.UI;

public class AccesoryButton : MonoBehaviour
{
    #region Private Properties
    [SerializeField]
    private GameObject _active;
    [SerializeField]
    private GameObject _inactive;
    [SerializeField]
    private GameObject _gift;
    [SerializeField]
    private GameObject _unSelectable;
    #endregion

    #region Unity
    private void Start()
    {

    }
    private void Update()
    {

    }
    #endregion
    /// <summary>
    /// The active and inactive objects are always opposite. Marking the button unactivable also
    /// destroys its BoxCollider, so it stops receiving physics hits. A later call with unActivable
    /// false hides the overlay but does not add the collider back.
    /// </summary>
    public void SetActive(bool pActive, bool unActivable)
    {
        _active.SetActive(pActive);
        _inactive.SetActive(!pActive);
        _unSelectable.SetActive(unActivable);
        if (unActivable)
        {
            Destroy(GetComponent<BoxCollider>());
        }

    }

    public void SetGift(bool pActive)
    {
        _gift.SetActive(pActive);
    }
}
