/// <summary>
/// Two-value enum, typed by Textos.Left and by SistemTalk's Left field.
/// </summary>
public enum LadoImagen { Izquierda, Derecha }
