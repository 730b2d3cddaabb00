/*
 * Lays out a sequence of styled text runs in lines no wider than a given width, both to measure
 * the height they need and to draw them. The two walks are the same. Each run is cut into words
 * that keep their leading space, and each word into pieces at CRLF. A piece that would pass the
 * width starts a new line, and the height grows by the line height of the current run's font. The
 * public overloads hand Graphics methods to internal ones that take delegates, so the layout can
 * run without a Graphics.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using VALNEVIK.Huxley.UI.Framework.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.Custom
{
	internal static class RichTextMeasureExtensions
	{
		public static SizeF MeasureString(this IEnumerable<IRichText> richTexts, Graphics g, Font defaultFont, int maxWidth)
		{
			return MeasureString(richTexts, g.MeasureString, defaultFont, maxWidth);
		}

		internal static SizeF MeasureString(IEnumerable<IRichText> richTexts, Func<string, Font, SizeF> measureString, Font defaultFont, int maxWidth)
		{
			int totalHeight = 0;
			float currentWidth = 0;

			foreach (IRichText richText in richTexts)
			{
				string word = richText.Text;
				if (string.IsNullOrEmpty(word))
					continue;

				Font figuredFont = richText.GetFont(defaultFont);
				// Each word after the first keeps the space before it, so the space is measured.
				string[] words = Regex.Split(word, "(?!^)(?= )");
				// Line height is the height of a CRLF in this run's font, truncated to whole
				// pixels, so runs in larger fonts add taller lines.
				int lineHeight = (int)measureString("\r\n", figuredFont).Height;

				// The first run with text sets the first line's height; a measure with no such run
				// returns height 0.
				if (totalHeight == 0)
					totalHeight = lineHeight;

				foreach (string characters in words)
				{
					// The piece before a line break stays on the current line; each piece after
					// one adds a line and restarts the width at that piece's width.
					string[] lines = characters.Split(new string[] { "\r\n" }, StringSplitOptions.None);
					for (int i = 0; i < lines.Length; i++)
					{
						if (i > 0)
						{
							totalHeight += lineHeight;
							currentWidth = 0;
						}

						string line = lines[i];
						float measureWidth = measureString(line, figuredFont).Width;
						// A word wider than maxWidth still goes on its own line, so width can
						// overflow; no word is ever split. A wrapped word drops its space.
						if (currentWidth > 0 && currentWidth + measureWidth > maxWidth)
						{
							// Example: with maxWidth 100 and 80 already used, " cd" measuring 30
							// gives 110. A new line starts and "cd" is measured again without its
							// space.
							totalHeight += lineHeight;
							currentWidth = 0;
							line = line.TrimStart(' ');
							measureWidth = measureString(line, figuredFont).Width;
						}
						currentWidth += measureWidth;
					}
				}
			}

			// Width is always maxWidth, not the widest line laid out.
			return new SizeF(maxWidth, totalHeight);
		}

		public static void DrawString(this IEnumerable<IRichText> richTexts, Graphics g, Font defaultFont, Color defaultForeColor, RectangleF textRectangle)
		{
			DrawString(richTexts, g.MeasureString, g.DrawString, defaultFont, defaultForeColor, textRectangle);
		}

		internal static void DrawString(IEnumerable<IRichText> richTexts, Func<string, Font, SizeF> measureString, Action<string, Font, SolidBrush, PointF> drawString, Font defaultFont, Color defaultForeColor, RectangleF textRectangle)
		{
			float maxWidth = textRectangle.Size.Width;
			float currentWidth = 0;

			// Heights are offsets from textRectangle.Y; none is checked against the rectangle's
			// height.
			int totalHeight = 0;

			foreach (IRichText richText in richTexts)
			{
				string word = richText.Text;

				if (string.IsNullOrEmpty(word))
					continue;

				Font figuredFont = richText.GetFont(defaultFont);
				string[] words = Regex.Split(word, "(?!^)(?= )");
				int lineHeight = (int)measureString("\r\n", figuredFont).Height;

				// There is one brush per run, disposed once that run's pieces are drawn.
				using (SolidBrush textBrush = new SolidBrush(richText.GetForeColor(defaultForeColor)))
				{
					foreach (string characters in words)
					{
						string[] lines = characters.Split(new string[] { "\r\n" }, StringSplitOptions.None);
						for (int i = 0; i < lines.Length; i++)
						{
							if (i > 0)
							{
								totalHeight += lineHeight;
								currentWidth = 0;
							}

							string line = lines[i];
							float measureWidth = measureString(line, figuredFont).Width;
							if (currentWidth > 0 && currentWidth + measureWidth > maxWidth)
							{
								totalHeight += lineHeight;
								currentWidth = 0;
								line = line.TrimStart(' ');
								measureWidth = measureString(line, figuredFont).Width;
							}
							// Each piece is drawn at the width used so far, before its own width
							// is added.
							drawString(line, figuredFont, textBrush, new PointF(textRectangle.X + currentWidth, textRectangle.Y + totalHeight));
							currentWidth += measureWidth;
						}
					}
				}
			}
		}
	}
}
