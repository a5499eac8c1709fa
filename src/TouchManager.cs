/*
 * Gives one input view for the editor mouse and device touch. GetTouchState maps the left mouse
 * button or a single touch to TouchState, and the location helpers return the matching screen or
 * world point, or zero when there is no input.
 */
using UnityEngine;



// タッチ状態

public enum TouchState {

    /// <summary>
    /// 99 lies outside the TouchPhase values, so it cannot clash with the phases cast in
    /// GetTouchState.
    /// </summary>
    None     = 99,//ペン離した常態

    Began    = (int)TouchPhase.Began,//ペンを下した時

    Moved    = (int)TouchPhase.Moved,//ペンを下したまま移動している時

    Stationary= (int)TouchPhase.Stationary,//ペンを下したままで止まっている時

    Ended    = (int)TouchPhase.Ended,//ペンを離した時

    Canceled = (int)TouchPhase.Canceled//システムがタッチの追跡をキャンセルした（マルチタッチ時に起こる時がある）時
}



/// <summary>

/// タッチ管理クラス

/// </summary>

public class TouchManager {

    // タッチ座標

    private static Vector2 _touchLocation = Vector2.zero;


    public static TouchState GetTouchState() {

        // エディタはマウスの左ボタンを調べる

        if(Application.isEditor) {

            if(Input.GetMouseButtonDown(0)) {

                return TouchState.Began;

            }



            // Checked after the down test, so a held button reports Moved even when the mouse is
            // still.
            if(Input.GetMouseButton(0)) {

                return TouchState.Moved;

            }



            if(Input.GetMouseButtonUp(0)) {

                return TouchState.Ended;

            }

        }

        // エディタ以外はタッチ状態を調べる

        else {

            // Two or more touches give None, since the phase is read only when exactly one finger
            // is down.
            if(Input.touchCount == 1) {

                return (TouchState)Input.GetTouch(0).phase;

            }

        }

 

        return TouchState.None;

    }







    /// <summary>

    /// エディタは、マウスカーソル位置を返し

    /// エディタ以外はタッチ時、タッチ位置を返す

    /// </summary>

    /// <returns></returns>

    public static Vector2 GetTouchLocation() {

        if(Application.isEditor) {

            var result = GetTouchState();



            if(result != TouchState.None) {

                return Input.mousePosition;

            }

        }else {

            // エディタ以外

            if(Input.touchCount == 1) {

                Touch touch = Input.GetTouch(0);

                _touchLocation.x = touch.position.x;

                _touchLocation.y = touch.position.y;

                return _touchLocation;

            }

        }



        return Vector2.zero;

    }







    /// <summary>

    /// エディタは、マウスカーソル位置を返し

    /// エディタ以外はタッチ時、タッチ位置のワールド座標を返す

    /// </summary>

    /// <returns></returns>

    public static Vector2 GetTouchWorldLocation(Camera camera_) {

        // The Vector2 widens to a Vector3 with z 0, which is the depth passed to
        // ScreenToWorldPoint.
        return camera_.ScreenToWorldPoint(GetTouchLocation());
    }
}
