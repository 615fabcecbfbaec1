/*
 * Loads scene 1 and checks that held arrow keys drive the wheel material's _MotionAmount, which
 * stays within ±0.25. It then tests MaterialFactory on its own: Get returns one cached material
 * per shader name, named "PostFX - " plus the part after the last slash. A missing shader throws
 * ArgumentException, and Dispose destroys every cached material. Shaders are built with new
 * Shader(name) first so the factory can find them by name.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class WheelTests
{
    [Fact]
    public void ArrowKeysSpinTheWheelAndItsMotionAmountStopsAtAQuarter()
    {
        Program.Load(1);
        var material = WheelScene.renderer.material;
        int motionAmount = Shader.PropertyToID("_MotionAmount");
        // Half a second of Up gives between 0.05 and 0.2; two more seconds hold it at 0.25, and
        // five seconds of Down take it to -0.25.
        Program.Press(KeyCode.UpArrow, 0.5f);
        Assert.InRange(material.GetFloat(motionAmount), 0.05f, 0.2f);
        Program.Press(KeyCode.UpArrow, 2);
        Assert.Equal(0.25f, material.GetFloat(motionAmount));
        Program.Press(KeyCode.DownArrow, 5);
        Assert.Equal(-0.25f, material.GetFloat(motionAmount));
    }

    [Fact]
    public void MaterialFactoryGivesOneSharedMaterialPerShaderName()
    {
        new Shader("Hidden/Test/Blit");
        new Shader("Blur");
        var factory = new MaterialFactory();
        var material = factory.Get("Hidden/Test/Blit");
        Assert.Same(material, factory.Get("Hidden/Test/Blit"));
        Assert.Equal("PostFX - Blit", material.name);
        Assert.Equal(HideFlags.DontSave, material.hideFlags);
        Assert.Equal("PostFX - Blur", factory.Get("Blur").name);
        Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Test/Missing"));
    }

    [Fact]
    public void MaterialFactoryDisposeDestroysEveryMaterial()
    {
        new Shader("Hidden/Test/Copy");
        new Shader("Hidden/Test/Fade");
        var factory = new MaterialFactory();
        var copy = factory.Get("Hidden/Test/Copy");
        var fade = factory.Get("Hidden/Test/Fade");
        factory.Dispose();
        // One frame passes before the check, since destroyed Unity objects turn false only after
        // the frame.
        Engine.Frame();
        Assert.False(copy || fade);
        // After Dispose, Get builds a new material rather than returning the old one.
        Assert.NotSame(copy, factory.Get("Hidden/Test/Copy"));
    }
}
