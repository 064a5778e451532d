/*
 * A scene singleton that gives game code its UI pieces: the pause button and fail menu are
 * switched by activating or deactivating their objects, and animators are looked up by name among
 * the UI object's children.
 */
using UnityEngine;

namespace CalnoFen
{
    public class UIManager : Singleton<UIManager>
    {
        public GameObject pauseBtn;
        public GameObject failMenu;

        /// <summary>
        /// The Animator of the direct child with that name.
        /// </summary>
        public Animator GetUIAnimator(string name)
        {
            // transform.Find returns null for a name that is not found, and GetComponent then
            // throws, so the name must match a child.
            return transform.Find(name).GetComponent<Animator>();
        }

        public void EnablePauseBtn(bool isEnable)
        {
            pauseBtn.SetActive(isEnable);
        }

        public void ToggleFailMenu(bool isShow)
        {
            failMenu.SetActive(isShow);
        }
    }
}
