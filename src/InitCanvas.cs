using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CyveRo
{
    /// <summary>
    /// Clase para el control de las cartelas al inicio
    /// </summary>
    public class InitCanvas : MonoBehaviour
    {
        /// <summary>
        /// Lista de imagenes de las cartelas
        /// </summary>
        public List<Sprite> myCartelas;

        /// <summary>
        /// Tiempo entre proyecciones de las cartelas
        /// </summary>
        public float timeBetweenCartelas;

        /// <summary>
        /// Referencia a la imagen del elemento de la cartela
        /// </summary>
        SpriteRenderer myCartela;

        /// <summary>
        /// Referencia del método Start de la clase 
        /// </summary>
        IEnumerator Start()
        {
            //Almacenamos el componente a modificar
            myCartela = GetComponent<SpriteRenderer>();
            //Recorremos las imagenes de las cartelas
            foreach (Sprite im in myCartelas)
            {
                //Cambiamos la imagen de la cartela
                myCartela.sprite = im;
                //Esperamos el tiempo establecido para cambiar de Cartela
                yield return new WaitForSeconds(timeBetweenCartelas);
            }
        }
    }
}
