/* Stand-in for Windows' imm32.dll (the input method calls in OnActivated): there is no input
   method here, so no input context is ever open. */
#include <stdint.h>

intptr_t ImmGetContext(intptr_t hwnd) { return 0; }
int ImmGetOpenStatus(intptr_t himc) { return 0; }
int ImmSetOpenStatus(intptr_t himc, int open) { return 0; }
int ImmGetConversionStatus(intptr_t himc, int *mode, int *sentence) { return 0; }
int ImmSimulateHotKey(intptr_t hwnd, int hotkey) { return 0; }
