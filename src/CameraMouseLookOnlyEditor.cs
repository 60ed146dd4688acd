/*
 * Every frame, turns the world position of pointCenter into a latitude/longitude offset from the
 * current GPS fix and writes it into a TestMarkerToPosition. Separately, it supports
 * right-mouse-drag rotation of a transform and an Escape/left-click cursor lock toggle. Dragging
 * works on two cached quaternions that Init seeds and each drag step extends. The lock toggle
 * keeps its state in m_cursorIsLocked between calls.
 */
using Assets.AR_RPG.Scripts.Map3d.Objects.Markers;
using Assets.AR_RPG.Scripts;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.Map3d.Utils;
using Assets.AR_RPG.Scripts.Utils;
using UnityEngine;

public class CameraMouseLookOnlyEditor : MonoBehaviour
{
    public Transform rotator;


    public float angle;

    public float XSensitivity = 2f;
    public float YSensitivity = 2f;
    public bool lockCursor = true;

    private Quaternion m_RotY;
    private Quaternion m_RotX;

    private bool m_cursorIsLocked = true;

    public Transform pointCenter;
    public Vector3 pos;
    public double latitudeNew;
    public double longitudeNe2;

    public TestMarkerToPosition tm;

    /// <summary>
    /// Seeds both caches from the given transform, so the first drag step continues from its
    /// present orientation; the method reads only its argument and does not assign the rotator
    /// field.
    /// </summary>
    public void Init(Transform rotator)
    {
        //Cache the local rotations
        m_RotY = rotator.localRotation;
        m_RotX = rotator.localRotation;
    }

    private  void FixedUpdateEditor()
    {
        if (Input.GetMouseButton(1))
        {
            // Axis delta times sensitivity times frame time, so a drag of the same speed turns the
            // same amount at any frame rate.
            float yRot = Input.GetAxis("Mouse X") * XSensitivity * Time.deltaTime;
            float xRot = Input.GetAxis("Mouse Y") * YSensitivity * Time.deltaTime;

            m_RotX = m_RotX * Quaternion.Euler(0f, yRot, 0f);
            m_RotY = m_RotY * Quaternion.Euler(xRot, 0f, 0f);
            rotator.localRotation = m_RotY * m_RotX;
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;

        }

    }


    /// Updates the cursor lock state based on user input
    public void UpdateCursorLock()
    {
        if (lockCursor)
            InternalLockUpdate();
    }

    private void InternalLockUpdate()
    {
        // Escape is checked first, so if both releases land in one frame the cursor ends up
        // unlocked.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            m_cursorIsLocked = false;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            m_cursorIsLocked = true;
        }

        if (m_cursorIsLocked)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        else if (!m_cursorIsLocked)
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }

    void Update()
    {
        pos = pointCenter.position;
        // Example: pos.x = -120 gives 120 / 100000 / 0.12 = 0.01, which is added to the latitude;
        // pos.z feeds the longitude the same way.
        double distX = (-pos.x) / 100000 / 0.12f;
        double distZ = (pos.z) / 100000 / 0.12f;
        MapCoordinates current = new MapCoordinates();
        AccessController<PositionGPSController>.instance.GetLocation(ref current);

        latitudeNew = distX + current.latitude;
        longitudeNe2 = distZ + current.longitude;

        tm.latitude = latitudeNew;
        tm.longitude  = longitudeNe2;
    }



    void FixedUpdate()
    {
    }

    void Awake()
    {


    }

}
