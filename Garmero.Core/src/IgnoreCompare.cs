using System;

namespace Garmero.Core
{
	/// <summary>
	/// Atributo que será ignorado ao realizar a função nativa do controle, Compare<T>
	/// </summary>
    public class IgnoreCompare : Attribute
    {
    }
}
