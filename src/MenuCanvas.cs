using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CyveRo
{
    /// <summary>
    /// Clase común a todas las escenas: lanza la música ambiente y cambia de escena
    /// </summary>
    public class MenuCanvas : MonoBehaviour
    {
        public static MenuCanvas Instance = null;

        /// <summary>
        /// Música ambiente de la escena
        /// </summary>
        public AudioClip AmbientClip;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Reproduce la música de la escena con un fundido de entrada
        /// </summary>
        void Start()
        {
            if (AmbientClip && AmbientMusicManager.Instance)
            {
                AmbientMusicManager.Instance.ChangeAndPlaySound(AmbientClip);
                StartCoroutine(AmbientMusicManager.Instance.FadeSound(1f, FadeType.FadeIn, 1f));
            }
        }

        /// <summary>
        /// Método para cargar una escena
        /// </summary>
        /// <param name="level">Nombre de la escena</param>
        public void PlayLevel(string level)
        {
            StartCoroutine(PlayLevelCo(level));
        }

        /// <summary>
        /// Funde la música de salida, si la escena la tiene, y carga la escena
        /// </summary>
        IEnumerator PlayLevelCo(string level)
        {
            if (AmbientMusicManager.Instance)
                yield return StartCoroutine(AmbientMusicManager.Instance.FadeSound(1f, FadeType.FadeOut, 1f));
            SceneManager.LoadScene(level);
        }
    }
}
