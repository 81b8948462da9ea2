// Placeholder art: the game's pictures as PNG bytes. The art is missing, so each is a blank
// picture of one flat colour (each ball its own), sized for Init's layout at 100 pixels per unit.
using System;

/// <summary>
/// Holds the game's pictures as PNG bytes in public static arrays, decoded from Base64 once when
/// the class is first used. Program.Show reads these fields by reflection and names a sprite after
/// the field whose array is the very one its texture loaded, so the field names double as picture
/// names in its output.
/// </summary>
public static class Res
{
    /// <summary>
    /// Ten digit fields share this text, but every Convert.FromBase64String call returns a new
    /// array. Each digit therefore has its own array, and Show, which compares by reference, can
    /// tell c0 from c9 though their bytes are equal.
    /// </summary>
    private const string Digit = "iVBORw0KGgoAAAANSUhEUgAAAAwAAAAUCAIAAAA2kktGAAAAFElEQVR42mPQIAIwjCoaVTR0FQEApWJwgVt+1P4AAAAASUVORK5CYII=";
    /// <summary>
    /// Shared by the three button fields for the same reason as Digit. Both constants are private,
    /// so typeof(Res).GetFields() in Show, which returns public fields only, never lists them.
    /// </summary>
    private const string Button = "iVBORw0KGgoAAAANSUhEUgAAACAAAAAgCAIAAAD8GO2jAAAAJ0lEQVR42u3NMQ0AAAwDoOqsfyFVsWMJGCA9FoFAIBAIBAKBQPAlGAvbOD0EMcdvAAAAAElFTkSuQmCC";
    public static byte[] c0 = Convert.FromBase64String(Digit);
    public static byte[] c1 = Convert.FromBase64String(Digit);
    public static byte[] c2 = Convert.FromBase64String(Digit);
    public static byte[] c3 = Convert.FromBase64String(Digit);
    public static byte[] c4 = Convert.FromBase64String(Digit);
    public static byte[] c5 = Convert.FromBase64String(Digit);
    public static byte[] c6 = Convert.FromBase64String(Digit);
    public static byte[] c7 = Convert.FromBase64String(Digit);
    public static byte[] c8 = Convert.FromBase64String(Digit);
    public static byte[] c9 = Convert.FromBase64String(Digit);
    /// <summary>
    /// Decoded from its own string, so it is the only field that names the point picture.
    /// </summary>
    public static byte[] point = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAYAAAAUCAIAAAAhsNuPAAAAEUlEQVR42mPQwAAMo0L0EQIAw2M4QQ6nouIAAAAASUVORK5CYII=");
    /// <summary>
    /// The names backspace, question and refr are what Show prints for the buttons, and the tests
    /// look for exactly these names.
    /// </summary>
    public static byte[] backspace = Convert.FromBase64String(Button);
    public static byte[] question = Convert.FromBase64String(Button);
    public static byte[] refr = Convert.FromBase64String(Button);
    public static byte[] win = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAGQAAAA8CAIAAAAfXYiZAAAAY0lEQVR42u3QMQ0AAAgDsPk3iBxmgZs0qYJmJxwpkCVLlixZKJAlS5YsWSiQJUuWLFkokCVLlixZKJAlS5YsWSiQJUuWLFkokCVLlixZKJAlS5YsWSiQJUuWLFkokCVLlqynCoqNCiaH0g+5AAAAAElFTkSuQmCC");
    /// <summary>
    /// Texture2D.LoadImage in the stub takes width and height from bytes 16 to 23 of the PNG
    /// header, so any size the layout derives from this picture comes from these bytes.
    /// </summary>
    public static byte[] panel_png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAALwAAAC8CAIAAABNK1P8AAABV0lEQVR42u3SMQ0AAAzDsPKnWhLFsG+HDSFKCkeRANNgGkyDaTANmAbTYBpMg2nANJgG02AaTAOmwTSYBtNgGkwDpsE0mAbTYBowDabBNJgG04BpMA2mwTSYBkyDaTANpsE0mAZMg2kwDabBNGAaTINpMA2mAdNgGkyDaTANmAbTYBpMg2kwDZgG02AaTINpwDSYBtNgGkwDpsE0mAbTYBowDabBNJgG02AaMA2mwTSYBtOAaTANpsE0mAZMg2kwDabBNJgGTINpMA2mwTRgGkyDaTANpgHTYBpMg2kwDZgG02AaTINpMA2YBtNgGkyDacA0mAbTYBpMA6bBNJgG02AaMA2mwTSYBtNgGjANpsE0mAbTgGkwDabBNJgGTINpMA2mwTRgGkyDaTANpsE0YBpMg2kwDaYB02AaTINpMA2YBtNgGkyDaTANmAbTYBpMg2nANJiGDwZZxExVbJsspAAAAABJRU5ErkJggg==");
    /// <summary>
    /// Each ball colour has its own string, so a ball sprite is named after its colour field; the
    /// tests check that every preview name ends in _png.
    /// </summary>
    public static byte[] azure_png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAACgAAAAoCAIAAAADnC86AAAALUlEQVR42u3NsQkAAAgDsH7u6fYJwSWQPcnsD7FYLBaLxWKxWCwWi8VisfhOAVmAVAgo1qYBAAAAAElFTkSuQmCC");
    public static byte[] blue_png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAACgAAAAoCAIAAAADnC86AAAALUlEQVR42u3NQQkAAAgAseufzFiWEPwM9l81T8RisVgsFovFYrFYLBaLxeIzC00i4j0Zl9pVAAAAAElFTkSuQmCC");
    public static byte[] green_png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAACgAAAAoCAIAAAADnC86AAAALUlEQVR42u3NQQkAAAgAseufwqiWEPwM9l9NP8RisVgsFovFYrFYLBaLxeI7C1zp6C7fepfDAAAAAElFTkSuQmCC");
    public static byte[] brown_png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAACgAAAAoCAIAAAADnC86AAAAMElEQVR42u3NQQkAAAgEsAthJtMZ2hKCn8H+y3S9iFgsFovFYrFYLBaLxWKxWHxnAftunczqlfvcAAAAAElFTkSuQmCC");
    public static byte[] yellow_png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAACgAAAAoCAIAAAADnC86AAAAL0lEQVR42u3NMQ0AAAgDsPnXiAgkzAQJT5P+zU5eRCwWi8VisVgsFovFYrFYLL5T5AM7pr8vznEAAAAASUVORK5CYII=");
    public static byte[] pink_png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAACgAAAAoCAIAAAADnC86AAAALklEQVR42u3NQQkAAAgEsEtsOvtpCcHPYP9lql9ELBaLxWKxWCwWi8VisVgsvrP72E8ERwJ6+gAAAABJRU5ErkJggg==");
    public static byte[] red_png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAACgAAAAoCAIAAAADnC86AAAALUlEQVR42u3NQQkAAAgAseuf0TCWEPwM9l9TLxKLxWKxWCwWi8VisVgsFovvLHf6X0ze0STKAAAAAElFTkSuQmCC");
}
