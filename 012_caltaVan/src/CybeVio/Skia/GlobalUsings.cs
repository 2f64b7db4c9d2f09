// The chart renderer files under CybeVio/Skia name SkiaSharp types without a using of their own.
global using SkiaSharp;
