using System.Windows.Forms;

namespace Editor
{
    /// <summary>
    /// Стек иконок значков для вершин
    /// </summary>
    public class VertexIcons
    {
        #region Поля        

        /// <summary>
        /// Массив иконок
        /// </summary>
        private System.Drawing.Icon[,] m_Icons;

        /// <summary>
        /// Индекс текущего цвета
        /// </summary>
        private int m_LastColorIdx = -1;

        /// <summary>
        /// Индекс текущего значка
        /// </summary>
        private int m_LastSymbolIdx = -1;


        /// <summary>
        /// Начальные цвета в стеке
        /// </summary>
        private System.Drawing.Color[] m_Colors =
            {
                System.Drawing.Color.Blue,
                System.Drawing.Color.Green,
                System.Drawing.Color.Red,
                System.Drawing.Color.Yellow
            };
        #endregion

        #region Методы

        /// <summary>
        /// Сброс стека
        /// </summary>
        public void Reset()
        {
            // Both cursors go back to -1, so the next GetNext returns the first colour with the
            // first symbol.
            ResetColor();
            ResetSymbol();
        }

        /// <summary>
        /// Сброс стека цветов
        /// </summary>
        public void ResetColor()
        {
            m_LastColorIdx = -1;
        }

        /// <summary>
        /// Сброс стека символов
        /// </summary>
        public void ResetSymbol()
        {
            m_LastSymbolIdx = -1;
        }

        /// <summary>
        /// Переход на следующий цвет без изменения индекса
        /// </summary>
        public void NextColor()
        {
            // Moves the same colour cursor that GetNext uses, so the next icon skips one colour.
            if (m_LastColorIdx < (m_Colors.GetLength(0) - 1))
                m_LastColorIdx++;
            else
                m_LastColorIdx = 0;
        }

        /// <summary>
        /// Получить следующую иконку
        /// </summary>
        public System.Drawing.Icon GetNext()
        {
            // Starting from -1 after a reset, the first call returns index 0; the last index wraps
            // back to 0.
            if (m_LastColorIdx < (m_Colors.GetLength(0) - 1))
                m_LastColorIdx++;
            else
                m_LastColorIdx = 0;

            // The symbol count is the array's second dimension, while the colour count comes from
            // m_Colors rather than the first dimension, so the first dimension of m_Icons must be
            // at least as long as m_Colors.
            if (m_LastSymbolIdx < (m_Icons.GetLength(1) - 1))
                m_LastSymbolIdx++;
            else
                m_LastSymbolIdx = 0;

            // Colour and symbol advance in lockstep but wrap independently, so with 4 colours and,
            // say, 3 symbols the pairs repeat only every 12 calls.
            return m_Icons[m_LastColorIdx, m_LastSymbolIdx];
        }
        #endregion                       

    }

    public delegate void ChangeSelectedVertexHandler(object sender, ChangeSelectedVertexEventArgs e);
}
