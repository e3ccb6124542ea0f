namespace Zaldaren.ThreeSixty.Core.Internal.Hardware;

#region Using Directives

#endregion

/// <summary>
/// 64-bit counterpart with the same CPUID leaves and buffer layout, but the buffer pointer arrives
/// in R8, the third argument register in the Windows x64 convention.
/// </summary>
internal sealed class _cpuid64Bytes
{ // sounds gross :)
    /// <summary>
    /// RBX is saved first because CPUID overwrites it and callers expect it preserved. The buffer
    /// needs 48 bytes; the top byte of leaf 1 EBX, the per-core APIC ID, is masked off, and bytes
    /// 0x20 to 0x2F are left untouched when leaf 0x80000001 is missing.
    /// </summary>
    internal static byte[] bytes = {
        /* 
         Disassembly of section .text:
  
         0000000000000000 <cpuid64bytes>:
         0:   53                      push   %rbx
         1:   48 33 c0                xor    %rax,%rax
         4:   0f a2                   cpuid
         6:   41 89 00                mov    %eax,(%r8)
         9:   41 89 58 04             mov    %ebx,0x4(%r8)
         d:   41 89 48 08             mov    %ecx,0x8(%r8)
        11:   41 89 50 0c             mov    %edx,0xc(%r8)
        15:   48 33 c0                xor    %rax,%rax
        18:   48 ff c0                inc    %rax
        1b:   0f a2                   cpuid
        1d:   41 89 40 10             mov    %eax,0x10(%r8)
        21:   48 81 e3 ff ff ff 00    and    $0xffffff,%rbx
        28:   41 89 58 14             mov    %ebx,0x14(%r8)
        2c:   41 89 48 18             mov    %ecx,0x18(%r8)
        30:   41 89 50 1c             mov    %edx,0x1c(%r8)
        34:   48 b8 00 00 00 80 00    movabs $0x80000000,%rax
        3b:   00 00 00
        3e:   0f a2                   cpuid
        40:   90                      nop
        41:   3d 01 00 00 80          cmp    $0x80000001,%eax
        46:   72 1c                   jb     0x64 <end>
        48:   48 b8 01 00 00 80 00    movabs $0x80000001,%rax
        4f:   00 00 00
        52:   0f a2                   cpuid
        54:   41 89 40 20             mov    %eax,0x20(%r8)
        58:   41 89 58 24             mov    %ebx,0x24(%r8)
        5c:   41 89 48 28             mov    %ecx,0x28(%r8)
        60:   41 89 50 2c             mov    %edx,0x2c(%r8)
        */
       0x53, 0x48, 0x33, 0xc0, 0x0f, 0xa2, 0x41, 0x89,
       0x00, 0x41, 0x89, 0x58, 0x04, 0x41, 0x89, 0x48,
       0x08, 0x41, 0x89, 0x50, 0x0c, 0x48, 0x33, 0xc0,
       0x48, 0xff, 0xc0, 0x0f, 0xa2, 0x41, 0x89, 0x40,
       0x10, 0x48, 0x81, 0xe3, 0xff, 0xff, 0xff, 0x00,
       0x41, 0x89, 0x58, 0x14, 0x41, 0x89, 0x48, 0x18,
       0x41, 0x89, 0x50, 0x1c, 0x48, 0xb8, 0x00, 0x00,
       0x00, 0x80, 0x00, 0x00, 0x00, 0x00, 0x0f, 0xa2,
       0x90, 0x3d, 0x01, 0x00, 0x00, 0x80, 0x72, 0x1c,
       0x48, 0xb8, 0x01, 0x00, 0x00, 0x80, 0x00, 0x00,
       0x00, 0x00, 0x0f, 0xa2, 0x41, 0x89, 0x40, 0x20,
       0x41, 0x89, 0x58, 0x24, 0x41, 0x89, 0x48, 0x28,
       0x41, 0x89, 0x50, 0x2c, 0x48, 0x33, 0xc0, 0x48,
       0xff, 0xc0, 0x5b, 0xc3
    };
}
