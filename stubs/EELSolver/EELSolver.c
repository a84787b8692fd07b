/* Stand-in for EELSolver.dll, the maker's native solver that EELCppSolver.SkyLine calls (solve_skyline),
   which can't be had here. It does the real work: solves K·u = f for the free degrees of freedom, K symmetric
   in the skyline storage SolverComponent.SetIndex builds (row i keeps its entries from column
   i - height[i] + 1 up to the diagonal, the diagonal at tks[index[i]]), by L·D·Lᵀ factoring of a copy of tks
   and forward and back substitution. The answer (n values) is left in memory the caller does not free. */
#include <stdlib.h>
#include <string.h>

double *solve_skyline(const double *tks, int lengthA, const double *tf, int lengthB,
                      const int *index, int lengthC, const int *height, int lengthD, int n)
{
    double *a = malloc(sizeof(double) * (size_t)lengthA);
    double *u = malloc(sizeof(double) * (size_t)(n > 0 ? n : 1));
    memcpy(a, tks, sizeof(double) * (size_t)lengthA);
    for (int i = 0; i < n; i++) {
        int fi = i - height[i] + 1;
        for (int j = fi; j < i; j++) {
            int fj = j - height[j] + 1;
            double s = a[index[i] - i + j];
            for (int k = fi > fj ? fi : fj; k < j; k++) s -= a[index[i] - i + k] * a[index[j] - j + k];
            a[index[i] - i + j] = s;
        }
        double d = a[index[i]];
        for (int j = fi; j < i; j++) {
            double g = a[index[i] - i + j], l = g / a[index[j]];
            d -= l * g;
            a[index[i] - i + j] = l;
        }
        a[index[i]] = d;
    }
    for (int i = 0; i < n; i++) {
        double s = tf[i];
        for (int k = i - height[i] + 1; k < i; k++) s -= a[index[i] - i + k] * u[k];
        u[i] = s;
    }
    for (int i = 0; i < n; i++) u[i] /= a[index[i]];
    for (int i = n - 1; i > 0; i--)
        for (int k = i - height[i] + 1; k < i; k++) u[k] -= a[index[i] - i + k] * u[i];
    free(a);
    return u;
}
