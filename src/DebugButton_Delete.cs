/*
 * A hidden debug control in the top-left corner wipes save data after a long press. Each frame
 * with a touch inside its sprite adds one to a counter. Past 150 frames the sprite turns opaque
 * red, and past 300 it clears all prefs through DataManager and loads ResultScene. Start needs an
 * object named DataManager in the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/**
 * @class	DebugButton_Delete
 * @brief	debug button to delete save data
 * @date	2019-05-18
 */
public class DebugButton_Delete : MonoBehaviour
{
    /// <summary>
    /// Counted in frames, so the hold time varies with frame rate, and firing needs 301 held
    /// frames.
    /// </summary>
    const int _deleteFireFC = 300;

    int _counter = 0;
    bool _isTouching = false;

    /// <summary>
    /// Cleared when deletion fires, so it runs only once for this instance.
    /// </summary>
    bool _permitTouch = true;

    SpriteRenderer _sr;

    GameObject _go_dm;	//game object of data manager
    DataManager _dm;


    void Start()
    {
        Vector2 ur = Camera.main.ViewportToWorldPoint(new Vector2(1f, 1f));
        Vector2 ll = Camera.main.ViewportToWorldPoint(new Vector2(0f, 0f));

        this.gameObject.transform.position = new Vector2(ll.x + 0.5f, ur.y - 0.5f);

        _sr = this.gameObject.GetComponent<SpriteRenderer>();

        // Alpha 0 hides the sprite while its bounds still serve the hit test.
        _sr.color = new Color(1, 0, 0, 0);

        _go_dm = GameObject.Find("DataManager");
        _dm = _go_dm.GetComponent<DataManager>();
    }

    void Update()
    {
        TouchState touchState = TouchManager.GetTouchState();
        Vector2 touchLocVec = TouchManager.GetTouchWorldLocation(Camera.main);

        if (_permitTouch == false)
        {
            return;
        }

        // Touches outside the sprite skip this block, so sliding off neither grows nor resets the
        // counter.
        if (this.containsPoint(_sr, touchLocVec))
        {

            if (touchState == TouchState.Began)
            {
                _isTouching = true;
            }
            else if (touchState == TouchState.Moved)
            {
                _isTouching = true;
            }
            else if (touchState == TouchState.Ended)
            {
                _isTouching = false;
            }
            else if (touchState == TouchState.Canceled)
            {
                _isTouching = false;
            }
            else if (touchState == TouchState.Stationary)
            {
                _isTouching = true;
            }

            if (_isTouching)
            {
                _counter++;
                Debug.Log("delete will excute in" + (_deleteFireFC - _counter));
            }
            else
            {
                _counter = 0;
                _sr.color = new Color(1, 0, 0, 0);
            }

            if (_counter > 150)
            {
                _sr.color = new Color(1, 0, 0, 1);
            }

            if (_counter > _deleteFireFC)
            {
                _permitTouch = false;
                Debug.Log("excute delete!!!");
                deleteDataAndReload();
            }

            // Reset on every handled frame so the next frame's state decides afresh, and a state
            // not listed above counts as a release.
            _isTouching = false;
        }

    }

    private void deleteDataAndReload()
    {
        _dm.D_E_L_E_T_E_ALL();
        SceneManager.LoadScene("ResultScene");
    }

    bool containsPoint(SpriteRenderer sr_, Vector2 touchLoc_)
    {
        Vector2 ur = new Vector2(sr_.bounds.center.x + sr_.bounds.size.x / 2,
                                 sr_.bounds.center.y + sr_.bounds.size.y / 2);
        Vector2 ll = new Vector2(sr_.bounds.center.x - sr_.bounds.size.x / 2,
                                 sr_.bounds.center.y - sr_.bounds.size.y / 2);

        // The comparisons are strict, so a touch exactly on an edge counts as outside.
        if (touchLoc_.x > ll.x && touchLoc_.x < ur.x &&
           touchLoc_.y > ll.y && touchLoc_.y < ur.y)
        {
            return true;
        }

        return false;
    }
}
