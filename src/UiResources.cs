/*
 * Stand-in for the form's hidden resource getters, whose resources are lost: a string getter
 * returns its own name, an image getter a blank placeholder image.
 */
using System.Drawing;

/// <summary>
/// Every image getter calls Blank anew and every string getter returns a compile-time name, so the
/// class keeps no state and its getters can be called in any order, from any thread, any number of
/// times.
/// </summary>
internal static class UiResources
{
    /// <summary>
    /// A blank placeholder with a thin frame, so that image buttons stay visible.
    /// </summary>
    private static Image Blank()
    {
        // A 48 by 48 bitmap is built on each call and nothing here keeps a reference to it, so the
        // caller owns it and is left to dispose it.
        Bitmap image = new Bitmap(48, 48);
        // The using block disposes the Graphics before the bitmap is returned, so the drawing is
        // finished and no drawing handle outlives the call; the bitmap itself stays undisposed
        // because the caller still needs it.
        using (Graphics graphics = Graphics.FromImage(image))
        {
            // An outline drawn at (0, 0) with width 47 and height 47 covers pixel columns and rows
            // 0 through 47, exactly the 48 pixels of the image; a width of 48 would push the right
            // and bottom edges one pixel outside it, so that the frame would show only on the left
            // and top.
            graphics.DrawRectangle(Pens.Silver, 0, 0, 47, 47);
        }
        // Returned as an Image, so callers see no Bitmap-only members.
        return image;
    }

    /// <summary>
    /// Since Blank runs on each call, two calls to the same getter give two different objects:
    /// ftm() == ftm() is false, so code that compares images by reference to tell which one a
    /// button shows will never find a match.
    /// </summary>
    internal static Image ftm()
    {
        return Blank();
    }

    internal static Image ftn()
    {
        return Blank();
    }

    internal static Image fto()
    {
        return Blank();
    }

    internal static Image ftp()
    {
        return Blank();
    }

    internal static Image ftq()
    {
        return Blank();
    }

    internal static Image ftr()
    {
        return Blank();
    }

    internal static Image ftt()
    {
        return Blank();
    }

    internal static Image ftu()
    {
        return Blank();
    }

    internal static Image ftv()
    {
        return Blank();
    }

    internal static Image ftw()
    {
        return Blank();
    }

    internal static Image ftx()
    {
        return Blank();
    }

    internal static Image ftz()
    {
        return Blank();
    }

    internal static Image fua()
    {
        return Blank();
    }

    internal static Image fub()
    {
        return Blank();
    }

    internal static Image fuc()
    {
        return Blank();
    }

    internal static Image fud()
    {
        return Blank();
    }

    internal static Image fue()
    {
        return Blank();
    }

    internal static Image fuf()
    {
        return Blank();
    }

    internal static Image fug()
    {
        return Blank();
    }

    internal static Image fuh()
    {
        return Blank();
    }

    internal static Image fui()
    {
        return Blank();
    }

    internal static Image fuj()
    {
        return Blank();
    }

    /// <summary>
    /// The string getters use nameof, which the compiler turns into the method's own name, so each
    /// getter's text differs from every other's and follows a rename of the method without further
    /// edits.
    /// </summary>
    internal static string fuk()
    {
        return nameof(fuk);
    }

    internal static string ful()
    {
        return nameof(ful);
    }

    internal static string fum()
    {
        return nameof(fum);
    }

    internal static string fun()
    {
        return nameof(fun);
    }

    /// <summary>
    /// The image getters that follow share Blank with the ones above, so all images of the class
    /// look alike pixel for pixel; only the getter called tells them apart.
    /// </summary>
    internal static Image fur()
    {
        return Blank();
    }

    internal static Image fus()
    {
        return Blank();
    }

    internal static Image fut()
    {
        return Blank();
    }

    internal static Image fuu()
    {
        return Blank();
    }

    internal static Image fux()
    {
        return Blank();
    }

    internal static Image fuz()
    {
        return Blank();
    }

    internal static Image fva()
    {
        return Blank();
    }

    internal static Image fvb()
    {
        return Blank();
    }

    internal static Image fvc()
    {
        return Blank();
    }

    internal static Image fvd()
    {
        return Blank();
    }

    internal static Image fve()
    {
        return Blank();
    }

    internal static Image fvf()
    {
        return Blank();
    }

    internal static Image fvg()
    {
        return Blank();
    }

    /// <summary>
    /// nameof gives a constant string, and constant strings are interned, so unlike the image
    /// getters each string getter returns the same reference on every call.
    /// </summary>
    internal static string fvi()
    {
        return nameof(fvi);
    }

    internal static string fvj()
    {
        return nameof(fvj);
    }

    internal static string fvk()
    {
        return nameof(fvk);
    }

    internal static string fvl()
    {
        return nameof(fvl);
    }

    internal static string fvm()
    {
        return nameof(fvm);
    }

    internal static string fvn()
    {
        return nameof(fvn);
    }

    internal static string fvo()
    {
        return nameof(fvo);
    }

    internal static string fvp()
    {
        return nameof(fvp);
    }

    internal static string fvs()
    {
        return nameof(fvs);
    }

    internal static string fvt()
    {
        return nameof(fvt);
    }

    internal static string fvu()
    {
        return nameof(fvu);
    }

    internal static string fvv()
    {
        return nameof(fvv);
    }

    internal static string fvw()
    {
        return nameof(fvw);
    }

    internal static string fvx()
    {
        return nameof(fvx);
    }

    internal static string fvy()
    {
        return nameof(fvy);
    }

    internal static string fvz()
    {
        return nameof(fvz);
    }

    internal static string fwa()
    {
        return nameof(fwa);
    }

    internal static string fwb()
    {
        return nameof(fwb);
    }

    internal static string fwc()
    {
        return nameof(fwc);
    }

    internal static string fwd()
    {
        return nameof(fwd);
    }

    internal static string fwe()
    {
        return nameof(fwe);
    }

    internal static string fwf()
    {
        return nameof(fwf);
    }

    internal static string fwg()
    {
        return nameof(fwg);
    }

    internal static string fwh()
    {
        return nameof(fwh);
    }

    internal static string fwi()
    {
        return nameof(fwi);
    }

    internal static string fwj()
    {
        return nameof(fwj);
    }

    internal static string fwk()
    {
        return nameof(fwk);
    }

    internal static string fwl()
    {
        return nameof(fwl);
    }

    internal static string fwm()
    {
        return nameof(fwm);
    }

    internal static string fwn()
    {
        return nameof(fwn);
    }

    internal static string fwo()
    {
        return nameof(fwo);
    }

    internal static string fwp()
    {
        return nameof(fwp);
    }

    internal static string fwq()
    {
        return nameof(fwq);
    }

    internal static string fwr()
    {
        return nameof(fwr);
    }

    internal static string fws()
    {
        return nameof(fws);
    }

    internal static string fwt()
    {
        return nameof(fwt);
    }

    internal static string fwu()
    {
        return nameof(fwu);
    }

    internal static string fwv()
    {
        return nameof(fwv);
    }

    internal static string fww()
    {
        return nameof(fww);
    }

    internal static string fwx()
    {
        return nameof(fwx);
    }

    internal static string fwy()
    {
        return nameof(fwy);
    }

    internal static string fwz()
    {
        return nameof(fwz);
    }

    internal static string fxa()
    {
        return nameof(fxa);
    }

    internal static string fxb()
    {
        return nameof(fxb);
    }

    internal static string fxc()
    {
        return nameof(fxc);
    }

    internal static string fxd()
    {
        return nameof(fxd);
    }

    internal static string fxe()
    {
        return nameof(fxe);
    }

    internal static string fxf()
    {
        return nameof(fxf);
    }

    internal static string fxg()
    {
        return nameof(fxg);
    }

    internal static string fxh()
    {
        return nameof(fxh);
    }

    internal static string fxi()
    {
        return nameof(fxi);
    }

    internal static string fxj()
    {
        return nameof(fxj);
    }

    internal static string fxk()
    {
        return nameof(fxk);
    }

    internal static string fxl()
    {
        return nameof(fxl);
    }

    internal static string fxm()
    {
        return nameof(fxm);
    }

    internal static string fxn()
    {
        return nameof(fxn);
    }

    internal static string fxo()
    {
        return nameof(fxo);
    }

    internal static string fxp()
    {
        return nameof(fxp);
    }

    internal static string fxq()
    {
        return nameof(fxq);
    }

    internal static string fxr()
    {
        return nameof(fxr);
    }

    internal static string fxs()
    {
        return nameof(fxs);
    }

    internal static string fxt()
    {
        return nameof(fxt);
    }

    internal static string fxu()
    {
        return nameof(fxu);
    }

    internal static string fxv()
    {
        return nameof(fxv);
    }

    /// <summary>
    /// Like every string getter here, fxw takes no input and cannot fail, and its result is never
    /// null or empty, so text set from it always shows.
    /// </summary>
    internal static string fxw()
    {
        return nameof(fxw);
    }
}
