/*
 * Declares an attribute for assemblies or classes that carries a single public string field, aaa.
 */
using UnityEditor;
using UnityEngine;

namespace RustemSoft.Skater
{
  [System.AttributeUsage(System.AttributeTargets.Assembly | 
                         System.AttributeTargets.Class)]
    public class Skater_NET_Obfuscator : System.Attribute 
    {
        public string aaa;
    }
}
