/*
 * Pure damage and element-multiplier formulas that keep no shared state.
 */
namespace BattleSystem
{
    public class Calc
    {

        /// <summary>
        /// ダメージをAtk, DfnとSize, Factorから計算する
        /// </summary>
        /// <param name="atk"></param>
        /// <param name="dfn"></param>
        /// <param name="size"></param>
        /// <param name="factor"></param>
        /// <returns></returns>
        public static int calcDamage(int atk, int dfn, int size, int factor)
        {
            // Example: atk 100, dfn 50, size 5 and factor 100 give (100 / 50 × 50 + 25) × 100 / 50
            // + 1 = 251; the cast truncates toward zero.
            return (int)(((float)atk / dfn * 50f + size * 5f) * factor / 50f + 1);
        }

        public static double calcElement(ElementType uesrElement, ElementType targetElement)
        {
            if (uesrElement == ElementType.Byoudou || targetElement == ElementType.Byoudou)
            {
                return 1;
            }


            // Cyclic advantage over the enum's integer values: the same element gives exponent 0
            // (×1), a user one above the target gives 1 (×1.5), and one below gives −1 (about
            // ×0.67); a gap of two wraps round to the opposite result.
            double exponent = (4 + (int)uesrElement - (int)targetElement) % 3 - 1;
            return System.Math.Pow(1.5, exponent);
        }


    }
}
