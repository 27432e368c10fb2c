/*
 * Maps chess pieces to and from integer promotion codes and builds board UI from Image quads on a
 * grid. The cell size is the wrapper RectTransform's width and height divided by the column and
 * row counts. Cell indices become offsets passed with the BottomLeft anchor preset. FillBoard and
 * FillFigures add new quads through CreateQuad on every call. DisplayMove and DisplaySelector
 * reuse marker Images already under their wrapper and create them only when none exist.
 * DisplayArrow stretches and rotates an existing arrow between two cell centres.
 */
using System;
using System.Collections.Generic;
using ChessDotNet;
using UnityEngine;
using UnityEngine.UI;
using VelveLia;

namespace VelveLia
{
    /// <summary>
    /// Static UI Chess utils.
    /// </summary>
    public class UIChessUtils
    {
        public static int GetPromotionCode(Piece piece)
        {
            // Lowercasing the FEN character maps white and black pieces to the same code, and "p"
            // or any unmatched character gives Pawn.
            switch (piece.GetFenCharacter().ToString().ToLower()) {
              case "q":
                return (int)UIPromotionCode.Queen;
              case "r":
                return (int)UIPromotionCode.Rook;
              case "b":
                return (int)UIPromotionCode.Bishop;
              case "n":
                return (int)UIPromotionCode.Knight;
              case "k":
                return (int)UIPromotionCode.King;
              case "p":
              default:
                return (int)UIPromotionCode.Pawn;
            }
        }

        public static Piece GetPromotionPiece(int promotionCode, Player owner)
        {
          // Inverse of GetPromotionCode: a code outside the named cases falls to default and
          // yields a Pawn owned by owner.
          switch ((UIPromotionCode)promotionCode) {
            case UIPromotionCode.King:
              return (new ChessDotNet.Pieces.King(owner));
            case UIPromotionCode.Queen:
              return (new ChessDotNet.Pieces.Queen(owner));
            case UIPromotionCode.Bishop:
              return (new ChessDotNet.Pieces.Bishop(owner));
            case UIPromotionCode.Knight:
              return (new ChessDotNet.Pieces.Knight(owner));
            case UIPromotionCode.Rook:
              return (new ChessDotNet.Pieces.Rook(owner));
            default:
              return (new ChessDotNet.Pieces.Pawn(owner));
          }
        }

        public static void FillFigures(GameObject fieldWrapper, int rows, int cols, char[] figures, Dictionary<char, Sprite> map)
        {
            var conf = fieldWrapper.GetComponent<RectTransform>();

            // Example: a 400 by 400 wrapper with 8 columns and 8 rows gives 50 by 50 cells.
            float width = conf.rect.width / cols;
            float height = conf.rect.height / rows;
            int cur = 0;
            for (int j = 0; j < rows; ++j)
            {
                for (int k = 0; k < cols; ++k)
                {
                    // figures is read row by row, so cur equals j * cols + k. A space leaves a
                    // cell empty, and an array shorter than rows * cols leaves the remaining cells
                    // empty. For example, with 8 columns, figures[9] is column 1, row 1, placed at
                    // (50, 50) for 50-pixel cells.
                    if (figures.Length > cur && figures[cur] != ' ')
                    {
                        Image img = CreateQuad(fieldWrapper, k, j, width, height);
                        char figure = figures[cur];
                        // The Dictionary indexer throws KeyNotFoundException for a character
                        // missing from map.
                        img.sprite = map[figure];
                        img.preserveAspect = true;
                    }
                    cur += 1;
                }
            }
        }

        /// <summary>
        /// cols comes before rows here, unlike in FillFigures and FillBoard.
        /// </summary>
        public static void SetFigurePosition(GameObject fieldWrapper, int cols, int rows, int col, int row, Image figure)
        {
            var conf = fieldWrapper.GetComponent<RectTransform>();
            var qrt = figure.GetComponent<RectTransform>();

            float width = conf.rect.width / cols;
            float height = conf.rect.height / rows;

            // Moves an existing figure to the cell offset without resizing it. For example, col 3
            // and row 2 with 50-pixel cells give (150, 100).
            float x = col * width;
            float y = row * height;

            qrt.SetAnchor(AnchorPresets.BottomLeft, x, y);
        }

        public static void FillBoard(GameObject fieldWrapper, int rows, int cols, UnityEngine.Color whiteQuadColor, UnityEngine.Color blackQuadColor, Sprite whiteSprite = null, Sprite blackSprite = null)
        {
            var conf = fieldWrapper.GetComponent<RectTransform>();

            float width = conf.rect.width / cols;
            float height = conf.rect.height / rows;
            for (int i = 0; i < cols; ++i)
            {
                for (int j = 0; j < rows; ++j)
                {
                    // The parity of column plus row picks the colour: odd sums get whiteQuadColor
                    // and even sums get blackQuadColor. So cell (0,0) is black-coloured and (1,0)
                    // is white-coloured. Sprites replace the default only when given.
                    int ii = i % 2;
                    int jj = j % 2;
                    Image img = CreateQuad(conf.gameObject, i, j, width, height);
                    if ((ii == 1 && jj == 0) || (ii == 0 && jj == 1))
                    {
                        img.color = whiteQuadColor;
                        if (whiteSprite != null)
                        {
                            img.sprite = whiteSprite;
                        }
                    }
                    else
                    {
                        img.color = blackQuadColor;
                        if (blackSprite != null)
                        {
                            img.sprite = blackSprite;
                        }
                    }
                }
            }
        }

        public static Image CreateQuad(GameObject fieldWrapper, float column, float row, float width, float height)
        {
            var gameObject = new GameObject(name: "board.quad", components: typeof(Image));
            // SetParent keeps the world position by default, so the local scale is reset to 1 next
            // to undo any scale change from reparenting.
            gameObject.transform.SetParent(fieldWrapper.transform);

            var image = gameObject.GetComponent<Image>();
            image.rectTransform.localScale = new Vector3(1, 1, 1);

            // The pivot is set first so that the anchor offset and both size calls below use the
            // pivot chosen here.
            image.rectTransform.SetPivot(PivotPresets.BottomLeft);
            image.rectTransform.SetAnchor(AnchorPresets.BottomLeft, column * width, row * height);
            image.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            image.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);

            return image;
        }

        public static void DisplayMove(GameObject fieldWrapper, int cols, int rows, int fromCol, int fromRow, int toCol, int toRow,
            UnityEngine.Color fromColor, UnityEngine.Color toColor, Sprite fromSprite = null, Sprite toSprite = null)
        {
            var conf = fieldWrapper.GetComponent<RectTransform>();

            float width = conf.rect.width / cols;
            float height = conf.rect.height / rows;

            // GetComponentsInChildren also returns an Image on fieldWrapper itself, and that Image
            // counts toward the two markers. Zero Images creates both markers, exactly two are
            // reused in the order returned, and any other count throws.
            var allimages = fieldWrapper.GetComponentsInChildren<Image>();
            Image fromImage = null;
            Image toImage = null;
            if (allimages.Length == 0)
            {
                fromImage = CreateQuad(fieldWrapper, fromCol, fromRow, width, height);
                toImage = CreateQuad(fieldWrapper, toCol, toRow, width, height);
            }
            else if (allimages.Length == 2)
            {
                fromImage = allimages[0];
                toImage = allimages[1];
            }
            else
            {
                throw new Exception("Display move error: Not enough move markers! Create two move markers!");
            }
            

            fromImage.color = fromColor;
            toImage.color = toColor;
            if (fromSprite != null)
            {
                fromImage.sprite = fromSprite;
            }
            if (toSprite != null)
            {
                toImage.sprite = toSprite;
            }

            fromImage.rectTransform.SetAnchor(AnchorPresets.BottomLeft, fromCol * width, fromRow * height);
            toImage.rectTransform.SetAnchor(AnchorPresets.BottomLeft, toCol * width, toRow * height);
        }

        public static void DisplayArrow(GameObject fieldWrapper, GameObject arrow, int cols, int rows, int fromCol, int fromRow, int toCol, int toRow,
            UnityEngine.Color color)
        {
            var conf = fieldWrapper.GetComponent<RectTransform>();
            var qrt = arrow.GetComponent<RectTransform>();
            var image = arrow.GetComponent<Image>();

            float width = conf.rect.width / cols;
            float height = conf.rect.height / rows;

            image.color = color;

            // The points are cell centres. From (0,0) to (1,1) with 50-pixel cells gives p0
            // (25,25) and p1 (75,75), a difference of (50,50), a length of about 70.7 and an angle
            // of 45 degrees. Equal cells give length 0 and angle 0.
            float x = fromCol * width + width / 2;
            float y = fromRow * height + height / 2;
            float x1 = toCol * width + width / 2;
            float y1 = toRow * height + height / 2;

            Vector2 p0 = new Vector2(x, y);
            Vector2 p1 = new Vector2(x1, y1);

            var limber = p1 - p0;

            float angle = Mathf.Atan2(limber.y, limber.x) * Mathf.Rad2Deg;

            // Only the horizontal size changes, so the arrow's height and pivot stay as set on the
            // arrow object.
            qrt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, limber.magnitude);
            qrt.anchoredPosition = new Vector3(p0.x, p0.y, 0);
            // This sets the world rotation, so the arrow's orientation ignores any rotation on its
            // parents.
            qrt.rotation = Quaternion.Euler(0f, 0f, angle);
        }

        public static void DisplaySelector(GameObject fieldWrapper, int cols, int rows, int col, int row, UnityEngine.Color color, Sprite sprite = null)
        {
            var conf = fieldWrapper.GetComponent<RectTransform>();
            float width = conf.rect.width / cols;
            float height = conf.rect.height / rows;
            // GetComponentInChildren returns an Image on fieldWrapper itself before checking
            // children, and a quad is created only when neither has one.
            var image = fieldWrapper.GetComponentInChildren<Image>();

            if (image == null)
            {
                image = CreateQuad(fieldWrapper, col, row, width, height);
            }

            image.color = color;
            if (sprite != null)
            {
                image.sprite = sprite;
            }
            image.rectTransform.SetAnchor(AnchorPresets.BottomLeft, col * width, row * height);
        }

    }
}
