/*
 * Settings window with three popups: a main view with previews and option toggles, and two pickers
 * for the board color theme and the figure theme. Opening runs ShowMain, which reads the current
 * choices from Hlp.Session. The pickers draw one preview per theme through InitBoard. Each toggle
 * handler writes the new value to the session and sends it to the server with DoOptionSet under a
 * fixed option name, passing no listener.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SeldaLor
{

    // Игровые настройки
    public class SettingsWindowController : WindowController
    {
        public GameObject mainPopup;
        public GameObject boardsPopup;
        public GameObject figuresPopup;
        public Image imageBoards;
        public Image imageFigures;
        public Image[] allBoardsColors;
        public Image[] allBoardsFigures;
        public Toggle[] toggleColors;
        public Toggle[] toggleFigures;
        public Toggle toggleSound;
        public Toggle togglePromotion;
        public Toggle toggleMoveClick;
        public Toggle toggleMoveDragAndDrop;

        // Инициализация
        public void Init()
        {
            this.ShowMain();
        }

        public void ShowMain()
        {
            int figuresTheme = Hlp.Session.GetFiguresTheme();
            Color[] boardColors = Hlp.Colors.GetBoardTheme(Hlp.Session.GetBoardTheme());

            // Only the main popup is shown.
            this.Activator(true, false, false);
            // Set without the toggles' change events, which would call the OnToggle handlers and
            // send the option to the server again.
            this.toggleSound.SetIsOnWithoutNotify(Hlp.Session.IsOptSoundEnabled());
            this.togglePromotion.SetIsOnWithoutNotify(Hlp.Session.IsPromotionToQueenEnabled());
            this.toggleMoveClick.SetIsOnWithoutNotify(Hlp.Session.IsOptClickEnabled());
            this.toggleMoveDragAndDrop.SetIsOnWithoutNotify(Hlp.Session.IsDragAndDropEnabled());

            Hlp.Scene.ClearChilds(this.imageBoards.gameObject);
            // The board preview is a 2 by 2 grid in the current theme's two colors, with no pieces
            // on it.
            VelveLia.UIChessUtils.FillBoard(this.imageBoards.gameObject, 2, 2, boardColors[0], boardColors[1], null, null);
            // The figure preview is a 2 by 2 grid holding the white and black king and queen,
            // drawn with the current board and figure themes.
            this.InitBoard(this.imageFigures.gameObject, 2, 2, Hlp.Session.GetBoardTheme(), figuresTheme, new char[] { 'K', 'Q', 'k', 'q'});
        }

        // Обработчик клика на кнопку "Доски"
        public void ShowBoards()
        {
            this.Activator(false, true, false);
            // The session's theme index selects the toggle, so it must be below
            // toggleColors.Length.
            this.toggleColors[Hlp.Session.GetBoardTheme()].isOn = true;
            this.InitBoardColors();
        }

        // Обработчик клика на кнопку "Фигуры"
        public void ShowFigures()
        {
            this.Activator(false, false, true);
            this.toggleFigures[Hlp.Session.GetFiguresTheme()].isOn = true;
            this.InitBoardFigures();
        }

        // Переключение отображения попапов
        protected void Activator(bool main, bool boards, bool figures)
        {
            // An unassigned popup is skipped, so the window still switches if any of them is
            // missing.
            if (this.mainPopup != null)
            {
                this.mainPopup.SetActive(main);
            }

            if (this.boardsPopup != null)
            {
                this.boardsPopup.SetActive(boards);
            }

            if (this.figuresPopup != null)
            {
                this.figuresPopup.SetActive(figures);
            }
        }


        // Заполняем варианты расцветок
        protected void InitBoardColors()
        {
            Color[][] allBoardsColors = Hlp.Colors.BoardThemes();
            char[] pieces = new char[] { 'K', 'Q', 'R', 'N', 'B', 'P', 'k', 'q', 'r', 'n', 'b', 'p' };

            // Loops over every defined theme but fills only as many previews as there are Image
            // slots; themes past that get no preview.
            for (int i = 0; i < allBoardsColors.Length; i++)
            {
                if (i < this.allBoardsColors.Length)
                {
                    // Six columns by two rows give 12 cells, one per entry in pieces. Each preview
                    // uses theme i for colors and the session's figure theme.
                    this.InitBoard(this.allBoardsColors[i].gameObject, 6, 2, i, Hlp.Session.GetFiguresTheme(), pieces);
                }
            }
        }

        // Заполняем варианты Шахматных фигур
        protected void InitBoardFigures()
        {
            VelveLia.UIPieceTheme[] pieces = Hlp.Chess.GetAllThemes();
            char[] used = new char[] { 'K', 'Q', 'R', 'N', 'B', 'P', 'k', 'q', 'r', 'n', 'b', 'p' };

            for (int i = 0; i < pieces.Length; i++)
            {
                if (i < this.allBoardsFigures.Length)
                {
                    // Same layout as the color picker, with figure theme i and the session's board
                    // theme held fixed.
                    this.InitBoard(this.allBoardsFigures[i].gameObject, 6, 2, Hlp.Session.GetBoardTheme(), i, used);
                }
            }
        }

        // Заполняем контрол доски указанными расцветками и фигурами
        protected void InitBoard(GameObject field, int cols, int rows, int colorIndex, int figureIndex, char[] pieces)
        {
            // The field's children are cleared before each rebuild. This method passes rows before
            // cols to both fill calls, the reverse of its own parameter order.
            Hlp.Scene.ClearChilds(field);
            Color[] colors = Hlp.Colors.GetBoardTheme(colorIndex);
            VelveLia.UIChessUtils.FillBoard(field, rows, cols, colors[0], colors[1], null, null);
            VelveLia.UIChessUtils.FillFigures(field, rows, cols, pieces, Hlp.Chess.GetFiguresMapping(figureIndex));
        }

        // Переключение расцветки
        public void OnColorToggle()
        {
            Hlp.VFX.PlayButtonClickSound();
            // The first toggle found on wins and ends the loop; if none is on, no setting changes.
            // The click sound plays either way.
            for (int i = 0; i < this.toggleColors.Length; i++)
            {
                Toggle toggle = this.toggleColors[i];
                if (toggle.isOn)
                {
                    Hlp.Session.SetBoardTheme(i);
                    // The server receives the theme index as a decimal string.
                    Hlp.Request.DoOptionSet(null, "theme_board", i.ToString());
                    return;
                }
            }
        }

        // Переключение фигур
        public void OnFigureToggle()
        {
            Hlp.VFX.PlayButtonClickSound();
            for (int i = 0; i < this.toggleFigures.Length; i++)
            {
                Toggle toggle = this.toggleFigures[i];
                if (toggle.isOn)
                {
                    Hlp.Session.SetFiguresTheme(i);
                    Hlp.Request.DoOptionSet(null, "theme_figure", i.ToString());
                    return;
                }
            }
        }

        // Переключение опции "звук"
        public void OnToggleSound()
        {
            Hlp.Session.SetOptSound(this.toggleSound.isOn);
            // The bool is sent as "1" or "0" through Convert.ToInt32, and the session is updated
            // before the request.
            Hlp.Request.DoOptionSet(null, "sound", Convert.ToInt32(this.toggleSound.isOn).ToString());
            Hlp.VFX.PlayButtonClickSound();
        }

        // Переключение опции "Продвигать в ферзи"
        public void OnTogglePromotion()
        {
            // Same pattern as the sound option, sent as promotion_to_queen.
            Hlp.Session.SetOptPromotionToQueen(this.togglePromotion.isOn);
            Hlp.Request.DoOptionSet(null, "promotion_to_queen", Convert.ToInt32(this.togglePromotion.isOn).ToString());
            Hlp.VFX.PlayButtonClickSound();
        }

        // Переключение опции "Ход щелчком"
        public void OnToggleMoveClick()
        {
            // Same pattern, sent as move_click.
            Hlp.Session.SetOptClick(this.toggleMoveClick.isOn);
            Hlp.Request.DoOptionSet(null, "move_click", Convert.ToInt32(this.toggleMoveClick.isOn).ToString());
            Hlp.VFX.PlayButtonClickSound();
        }

        // Переключение опции "Ход перетаскиванием"
        public void OnToggleMoveDragAndDrop()
        {
            // Same pattern, sent as move_drag_and_drop.
            Hlp.Session.SetOptDragAndDrop(this.toggleMoveDragAndDrop.isOn);
            Hlp.Request.DoOptionSet(null, "move_drag_and_drop", Convert.ToInt32(this.toggleMoveDragAndDrop.isOn).ToString());
            Hlp.VFX.PlayButtonClickSound();
        }
    }
}
