/*
 * Logs an author credit and a pointer to license details when the object wakes.
 */
using UnityEngine;
using UnityEditor;
 
    public class License : MonoBehaviour
        {
        public void Awake()
            {
            Debug.Log("Jane Doe - http://blog.sample.example\nSee attached License.cs file for license details");
            }
        }
