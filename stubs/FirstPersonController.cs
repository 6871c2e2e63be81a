// Stand-in for the first-person controller of Unity's standard assets: walking and looking are
// the host's; this keeps the cursor locked and hidden while the controller runs.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class MouseLook
    {
        public bool m_cursorIsLocked = true;
    }

    public class FirstPersonController : MonoBehaviour
    {
        public MouseLook m_MouseLook = new MouseLook();

        void Update()
        {
            if (m_MouseLook.m_cursorIsLocked)
            {
                Cursor.lockState = CursorLockMode.Locked;
                Cursor.visible = false;
            }
        }
    }
}
