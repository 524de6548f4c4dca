using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CyveRo
{
    /// <summary>
    ///EndEvent
    /// </summary>
	public class EndEvent : MonoBehaviour
	{
        /// <summary>
        /// Estructura para los niños y sus sprites animados
        /// </summary>
        [System.Serializable]
        public struct Kid
        {
            //Componente para mostrar la animación
            public SpriteRenderer Renderer;
            //Sprites de la animación
            public Sprite[] Sprites;
        }

        /// <summary>
        /// Array de niños con sus datos de animación
        /// </summary>
        public Kid[] Kids;

        /// <summary>
        /// Imagen que oscurece la escena
        /// </summary>
        public Image FaderImage;

        /// <summary>
        /// Botón para salir (aparecerá al final)
        /// </summary>
        public Button ExitButton;

        /// <summary>
        /// Texto de los créditos
        /// </summary>
        public Text CreditsText;


        /// <summary>
        /// Método del evento que lanza la animación del coro
        /// </summary>
        public void Chorus()
        {
            //Lanzamos la música
            GetComponent<AudioSource>().Play();

            // Requires an AudioSource on this object. The kid coroutines loop forever, changing
            // sprite every 0.5 s after an initial wait, and the credits start 15 s after the
            // chorus begins.
            StartCoroutine(ChorusCo());
        }

        /// <summary>
        /// Corutina del coro
        /// </summary>
        public IEnumerator ChorusCo()
        {
            //Recorremos todos los niños del coro
            foreach (Kid kid in Kids)
            {
                //Llamamos a la función individual que animará a los niños
                StartCoroutine(KidSinging(kid));
            }

            //Esperamos a que termine la animación del coro
            yield return new WaitForSeconds(15f);

            //Lanzamos todos los créditos
            yield return StartCoroutine(EndCredits());
        }

        /// <summary>
        /// Corutina de la animación de los niños
        /// </summary>
        /// <param name="kid">El niño actual</param>
        IEnumerator KidSinging(Kid kid)
        {
            //Bucle infinito
            while (true)
            {
                //Recorremos los sprites del niño actual
                foreach (Sprite sp in kid.Sprites)
                {
                    //Esperamos un poco antes de cambiar el sprite
                    yield return new WaitForSeconds(0.5f);
                    //Asignamos el sprite actual
                    kid.Renderer.sprite = sp;
                }
            }
        }

        /// <summary>
        /// Corutina de los créditos
        /// </summary>
        IEnumerator EndCredits()
        {
            //Oscurecemos la escena
            StartCoroutine(CorgiTools.FadeImage(FaderImage, 1, new Color(0, 0, 0, 0.8f)));

            //Mostramos el botón
            yield return StartCoroutine(CorgiTools.FadeImage(ExitButton.image, 1, Color.white));
            // The exit button becomes clickable only after its fade-in coroutine has finished. The
            // background fade is started without waiting for it.
            ExitButton.interactable = true;

            //Ponemos los 3 créditos seguidos cambiando el texto y mostrándolo, esperando 10 segundos entre cada uno
            yield return StartCoroutine(ChangeCreditsText(TextsManager.Instance.EndCreditsText1));
            // Each credits text starts only after the previous one has faded in and stayed for 10
            // s.
            yield return StartCoroutine(ChangeCreditsText(TextsManager.Instance.EndCreditsText2));
            yield return StartCoroutine(ChangeCreditsText(TextsManager.Instance.EndCreditsText3));

            //Una vez terminado saldremos al Menú Principal
            MenuCanvas.Instance.PlayLevel("MainMenu");
        }

        /// <summary>
        /// Corutina de cambio de texto de los créditos
        /// </summary>
        /// <param name="text">El texto a mostrar</param>
        IEnumerator ChangeCreditsText(string text)
        {
            //Oscurecemos el texto
            yield return StartCoroutine(CorgiTools.FadeText(CreditsText, 1, new Color(1f, 1f, 1f, 0f)));
            //Cambiamos el texto
            CreditsText.text = text;
            //Mostramos el texto
            yield return StartCoroutine(CorgiTools.FadeText(CreditsText, 1, Color.white));
            //Esperamos unos segundos para que lo lea el usuario
            yield return new WaitForSeconds(10f);
        }
    }
}
